using UnityEngine;
using PriveLio.Quest;

public class ChangeControlType : Quest
{
    /// <summary>
    /// 보상 획득 뷰에 표시될 보상 갯수
    /// </summary>
    private const int rewardCount = 1;
    const int value = 0;

    #region 퀘스트 정보
    /// <summary> 퀘스트 그룹 인덱스  </summary>
    public override int GroupIndex { get { return 9999; } }
    /// <summary> 퀘스트 인덱스 </summary>
    public override int Index { get { return 6; } }
    
    /// <summary> 퀘스트 타이틀 </summary>
    public override string Title { get { return "Are you\ncomfortable?"; } }
    /// <summary> 퀘스트 설명 </summary>
    public override string Description { get { return "Get 1 Hint"; } }
    /// <summary> 보상 아이템 이름 </summary>
    public override string RewardItemName { get { return "coin"; } }
    /// <summary> 보상 아이템 갯수 </summary>
    public override int RewardCount { get { return 10; } }
    /// <summary> 퀘스트 ID </summary>
    public override string ID { get { return "ChangeControlType"; } }
    protected override bool IsAchieved
    {
        get
        {

            return DataContainer<Data.Root>.Data.gameData.record.isChangeControlType;

        }
    }
    #endregion


    /// <summary>
    /// 퀘스트 등록 함수 (퀘스트 시작 부분에서 작성)
    /// </summary>
    public override void BeginTracking()
    {
        SettingPopupHandler.OnQuest += OnQuest;
    }

    /// <summary>
    /// 퀘스트 제거 함수 (Destroy 부분에서 작성)
    /// </summary>
    public override void EndTracking()
    {
        SettingPopupHandler.OnQuest -= OnQuest;
    }

    /// <summary>
    /// 퀘스트 달성 처리
    /// </summary>
    private void OnAchieved()
    {
        this.State = STATE.ACHIEVED;
    }


    void OnQuest(int _value)
    {
        if (DataContainer<Data.Root>.Data.gameData.record.isChangeControlType == false && value.Equals(_value))
        {
            this.State = STATE.ACHIEVED;

            DataContainer<Data.Root>.Data.gameData.record.isChangeControlType = true;
            DataContainer<Data.Root>.Data.gameData.record.hintCount++;

            DataContainer<Data.Root>.Data.gameData.SaveContext();
        }
    }
}

public class ClearAries1Level : Quest
{
    const int packageNum = 0;
    const int levelIndex = 0;
    const int skinIndex = 1;

    #region 퀘스트 정보
    /// <summary> 퀘스트 그룹 인덱스  </summary>
    public override int GroupIndex { get { return 0; } }
    /// <summary> 퀘스트 인덱스 </summary>
    public override int Index { get { return 0; } }
    
    /// <summary> 퀘스트 타이틀 </summary>
    public override string Title { get { return "Welcome to\nBloxorz!"; } }
    /// <summary> 퀘스트 설명 </summary>
    public override string Description { get { return "Get Block Skin"; } }
    /// <summary> 보상 아이템 이름 </summary>
    public override string RewardItemName { get { return "coin"; } }
    /// <summary> 보상 아이템 갯수 </summary>
    public override int RewardCount { get { return 10; } }
    /// <summary> 퀘스트 ID </summary>
    public override string ID { get { return "ClearAries1Level"; } }
    protected override bool IsAchieved
    {
        get
        {

            return DataContainer<Data.Root>.Data.packageData[packageNum].levels[levelIndex].record.earnedStar > 0 &&
                DataContainer<Data.Root>.Data.skinData[skinIndex].record.state > 0;

        }
    }
    #endregion


    /// <summary>
    /// 퀘스트 등록 함수 (퀘스트 시작 부분에서 작성)
    /// </summary>
    public override void BeginTracking()
    {
        ClearPopupHandler.OnClearedLevel += OnClearedLevel;
    }

    /// <summary>
    /// 퀘스트 제거 함수 (Destroy 부분에서 작성)
    /// </summary>
    public override void EndTracking()
    {
        ClearPopupHandler.OnClearedLevel -= OnClearedLevel;
    }

    /// <summary>
    /// 퀘스트 달성 처리
    /// </summary>
    private void OnAchieved()
    {
        this.State = STATE.ACHIEVED;
    }

    void OnClearedLevel(int _packageNum, int _levelIndex)
    {
        if (DataContainer<Data.Root>.Data.packageData[packageNum].levels[levelIndex].record.earnedStar > 0)
        {
            if (packageNum.Equals(_packageNum))
            {
                if (levelIndex.Equals(_levelIndex))
                {
                    this.State = STATE.ACHIEVED;

                    DataContainer<Data.Root>.Data.skinData[skinIndex].record.state = 1;

                    DataContainer<Data.Root>.Data.skinData[skinIndex].SaveContext();
                }
            }


        }
    }
}

public class ClearAries20Level : Quest
{
    const int packageNum = 0;
    const int levelIndex = 19;
    const int skinIndex = 2;

    #region 퀘스트 정보
    /// <summary> 퀘스트 그룹 인덱스  </summary>
    public override int GroupIndex { get { return 0; } }
    /// <summary> 퀘스트 인덱스 </summary>
    public override int Index { get { return 1; } }
    
    /// <summary> 퀘스트 타이틀 </summary>
    public override string Title { get { return "Baa baa~"; } }
    /// <summary> 퀘스트 설명 </summary>
    public override string Description { get { return "Get Block Skin"; } }
    /// <summary> 보상 아이템 이름 </summary>
    public override string RewardItemName { get { return "coin"; } }
    /// <summary> 보상 아이템 갯수 </summary>
    public override int RewardCount { get { return 10; } }
    /// <summary> 퀘스트 ID </summary>
    public override string ID { get { return "ClearAries20Level"; } }
    protected override bool IsAchieved
    {
        get
        {

            return DataContainer<Data.Root>.Data.packageData[packageNum].levels[levelIndex].record.earnedStar > 0 &&
                DataContainer<Data.Root>.Data.skinData[skinIndex].record.state > 0;
        }
    }
    #endregion


    /// <summary>
    /// 퀘스트 등록 함수 (퀘스트 시작 부분에서 작성)
    /// </summary>
    public override void BeginTracking()
    {
        ClearPopupHandler.OnClearedLevel += OnClearedLevel;
    }

    /// <summary>
    /// 퀘스트 제거 함수 (Destroy 부분에서 작성)
    /// </summary>
    public override void EndTracking()
    {
        ClearPopupHandler.OnClearedLevel -= OnClearedLevel;
    }

    /// <summary>
    /// 퀘스트 달성 처리
    /// </summary>
    private void OnAchieved()
    {
        this.State = STATE.ACHIEVED;
    }

    void OnClearedLevel(int _packageNum, int _levelIndex)
    {
        if (DataContainer<Data.Root>.Data.packageData[packageNum].levels[levelIndex].record.earnedStar > 0)
        {
            if (packageNum.Equals(_packageNum))
            {
                if (levelIndex.Equals(_levelIndex))
                {
                    this.State = STATE.ACHIEVED;

                    DataContainer<Data.Root>.Data.skinData[skinIndex].record.state = 1;

                    DataContainer<Data.Root>.Data.skinData[skinIndex].SaveContext();
                }
            }
        }
    }
}

public class ClearCancer20Level : Quest
{
    const int packageNum = 3;
    const int levelIndex = 19;
    const int skinIndex = 5;

    #region 퀘스트 정보
    /// <summary> 퀘스트 그룹 인덱스  </summary>
    public override int GroupIndex { get { return 3; } }
    /// <summary> 퀘스트 인덱스 </summary>
    public override int Index { get { return 0; } }
    
    /// <summary> 퀘스트 타이틀 </summary>
    public override string Title { get { return "Let's walk\nsideway!"; } }
    /// <summary> 퀘스트 설명 </summary>
    public override string Description { get { return "Get Block Skin"; } }
    /// <summary> 보상 아이템 이름 </summary>
    public override string RewardItemName { get { return "coin"; } }
    /// <summary> 보상 아이템 갯수 </summary>
    public override int RewardCount { get { return 10; } }
    /// <summary> 퀘스트 ID </summary>
    public override string ID { get { return "ClearCancer20Level"; } }
    protected override bool IsAchieved
    {
        get
        {

            return DataContainer<Data.Root>.Data.packageData[packageNum].levels[levelIndex].record.earnedStar > 0 &&
                DataContainer<Data.Root>.Data.skinData[skinIndex].record.state > 0;
        }
    }
    #endregion


    /// <summary>
    /// 퀘스트 등록 함수 (퀘스트 시작 부분에서 작성)
    /// </summary>
    public override void BeginTracking()
    {
        ClearPopupHandler.OnClearedLevel += OnClearedLevel;
    }

    /// <summary>
    /// 퀘스트 제거 함수 (Destroy 부분에서 작성)
    /// </summary>
    public override void EndTracking()
    {
        ClearPopupHandler.OnClearedLevel -= OnClearedLevel;
    }

    /// <summary>
    /// 퀘스트 달성 처리
    /// </summary>
    private void OnAchieved()
    {
        this.State = STATE.ACHIEVED;
    }

    void OnClearedLevel(int _packageNum, int _levelIndex)
    {
        if (DataContainer<Data.Root>.Data.packageData[packageNum].levels[levelIndex].record.earnedStar > 0)
        {
            if (packageNum.Equals(_packageNum))
            {
                if (levelIndex.Equals(_levelIndex))
                {
                    this.State = STATE.ACHIEVED;

                    DataContainer<Data.Root>.Data.skinData[skinIndex].record.state = 1;

                    DataContainer<Data.Root>.Data.skinData[skinIndex].SaveContext();
                }
            }
        }
    }
}
