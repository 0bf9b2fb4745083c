using UnityEngine;

public class PackageItem : BMRecycler
{
	/// <summary>
	/// 잠금 상태 오브젝트 참조
	/// </summary>
    [SerializeField]
    private GameObject          lockObjs;
	/// <summary>
	/// 제목 이미지 참조(별자리에 따라 색이 다름)
	/// </summary>
    [SerializeField]
    private tk2dSlicedSprite    titleImage;
	/// <summary>
	/// 제목 별자리 텍스트 참조
	/// </summary>
    [SerializeField]
    private tk2dTextMesh        titleText;
	/// <summary>
	/// 별자리 이미지 참조
	/// </summary>
    [SerializeField]
    private tk2dSlicedSprite    packageImage;
	/// <summary>
	/// 획득 별개수 텍스트 참조
	/// </summary>
    [SerializeField]
    private tk2dTextMesh        starCount;

	/// <summary>
	/// 별자리 번호
	/// </summary>
    private int packageNum;

	/// <summary>
	/// 별자리 아이템 셋팅
	/// </summary>
	/// <param name="_packageNum"></param>
	public void Set(int _packageNum)
    {
        this.packageNum = _packageNum;
        Data.PackageData data = DataContainer<Data.Root>.Data.packageData[_packageNum];
        switch(data.display)
        {
            case "Aries":
            case "Virgo":
            {
                this.titleImage.spriteName = "img_packagebar_green";
            } break;

            case "Taurus":
            case "Libra":
            {
                this.titleImage.spriteName = "img_packagebar_blue";
            } break;

            case "Gemini":
            case "Scorpio":
            {
                this.titleImage.spriteName = "img_packagebar_pink";
            } break;

            case "Cancer":
            {
                this.titleImage.spriteName = "img_packagebar_orange";
            } break;

            case "Leo":
            {
                this.titleImage.spriteName = "img_packagebar_purple";
            } break;
        }
        this.titleText.text = data.display;
        this.packageImage.spriteName = "icn_" + data.display.ToLower();
        this.starCount.text = data.EarnedStarCount + " / " + data.TotalStarCount;

        this.lockObjs.SetActive(!data.record.isOpened);
        this.GetComponent<BoxCollider>().enabled = data.record.isOpened;
    }
	/// <summary>
	/// 선택시
	/// </summary>
    private void Select()
    {
        BMSoundHelper.Play("UIclick");
        Scene.ChangeTo("LevelScene", this.packageNum);
    }
}
