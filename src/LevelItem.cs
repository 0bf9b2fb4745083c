using UnityEngine;

public class LevelItem : BMRecycler
{
	/// <summary>
	/// 잠금상태 오브젝트 배열
	/// </summary>
    [SerializeField]
    private GameObject[]        lockObjs;
	/// <summary>
	/// 제목 이미지 참조
	/// </summary>
    [SerializeField]
    private tk2dSlicedSprite    titleImage;
	/// <summary>
	/// 레벨명 텍스트 참조
	/// </summary>
    [SerializeField]
    private tk2dTextMesh        levelText;
	/// <summary>
	/// 레벨 획득한 별개수 오브젝트 배열
	/// </summary>
    [SerializeField]
    private GameObject[]        starObjs;
	/// <summary>
	/// 베스트 기록(움직인횟수 MIN값) 텍스트 참조
	/// </summary>
    [SerializeField]
    private tk2dTextMesh        bestMoveText;

    private int packageNum;
    private int levelIndex;
	/// <summary>
	/// 레벨 아이템 셋팅
	/// </summary>
	/// <param name="_packageNum"></param>
	/// <param name="_levelIndex"></param>
	public void Set(int _packageNum, int _levelIndex)
    {
        this.packageNum = _packageNum;
        this.levelIndex = _levelIndex;
        Data.LevelData data = DataContainer<Data.Root>.Data.packageData[_packageNum].levels[_levelIndex];

        switch(_packageNum % 5)
        {
            case 0: { this.titleImage.spriteName = "img_header_green"; } break;
            case 1: { this.titleImage.spriteName = "img_header_blue"; } break;
            case 2: { this.titleImage.spriteName = "img_header_red"; } break;
            case 3: { this.titleImage.spriteName = "img_header_orange"; } break;
            case 4: { this.titleImage.spriteName = "img_header_purple"; } break;
        }

        this.levelText.text = "Level " + (_levelIndex + 1);
        for(int i = 0; i < this.starObjs.Length; i ++)
        {
            this.starObjs[i].SetActive(i < data.record.earnedStar);
        }
        this.bestMoveText.text      = (data.record.bestMove == 9999) ? "0" : data.record.bestMove.ToString();
        this.lockObjs[0].SetActive(data.record.isOpened);
        this.lockObjs[1].SetActive(!data.record.isOpened);
        this.GetComponent<BoxCollider>().enabled = data.record.isOpened;
    }
	/// <summary>
	/// 선택
	/// </summary>
    private void Select()
    {
        BMSoundHelper.Play("UIclick");
        BMSoundHelper.StopBGM(0, true);
        Scene.ChangeTo("PlayScene", this.packageNum, this.levelIndex);
    }
}
