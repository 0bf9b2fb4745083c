/*
 * Fills one day slot of a daily reward list from the saved claim index, and animates the check
 * mark when that day is claimed. Set picks the icon, the check and dimming state, and either a
 * hint count or a skin sprite. SetCheck fades and scales the check in, then opens the matching
 * reward popup and runs the caller's action from the popup's callback.
 */
using UnityEngine;
using Holoville.HOTween;

public class DailyItem : BMRecycler
{
	/// <summary>
	/// 요일 텍스트 참조
	/// </summary>
    [SerializeField]
    private tk2dTextMesh            dayText;
	/// <summary>
	/// 아이템 오브젝트 참조
	/// </summary>
    [SerializeField]
    private GameObject[]            itemObjs;
	/// <summary>
	/// 완료 오브젝트 참조
	/// </summary>
    [SerializeField]
    private tk2dSlicedSprite        checkObj;
	/// <summary>
	/// 비활성화 오브젝트 참조
	/// </summary>
    [SerializeField]
    private GameObject              blackObj;
	/// <summary>
	/// 아이템 개수 텍스트 참조
	/// </summary>
    [SerializeField]
    private tk2dTextMesh            countText;
	/// <summary>
	/// 블록 스킨 이미지 참조
	/// </summary>
    [SerializeField]
    private tk2dSlicedSprite        skinSprite;

	/// <summary>
	/// 아이템 셋팅
	/// </summary>
	/// <param name="_index"></param>
	/// <param name="_type"></param>
	/// <param name="_value"></param>
    public void Set(int _index, DAILYITEM_TYPE _type, int _value)
    {
        this.dayText.text = (_index + 1) + " DAY";
        for(int i = 0; i < this.itemObjs.Length; i ++)
        {
            this.itemObjs[i].SetActive(false);
        }
        // The type's integer value indexes the item objects, so their order must follow the enum.
        this.itemObjs[(int)_type].SetActive(true);

        // Days at or after the saved index are unclaimed, so their check starts fully transparent
        // at zero scale, ready for SetCheck to grow it.
        if(_index >= DataContainer<Data.Root>.Data.gameData.record.dailyItemIndex)
        {
            this.checkObj.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            this.checkObj.transform.localScale = Vector3.zero;
        }

        // Every slot except the one at the saved index is dimmed.
        this.blackObj.SetActive(_index != DataContainer<Data.Root>.Data.gameData.record.dailyItemIndex);

        if(_type == DAILYITEM_TYPE.HINT)
        {
            this.countText.text = "x" + _value;
        }
        else
        {
            // For non-hint rewards the value is a skin data index, not a count.
            this.skinSprite.spriteName = DataContainer<Data.Root>.Data.skinData[_value].name;
        }
    }
	/// <summary>
	/// 체크표시
	/// </summary>
	/// <param name="_type"></param>
	/// <param name="_action"></param>
    public void SetCheck(DAILYITEM_TYPE _type, System.Action _action)
    {
        Sequence seq = new Sequence(new SequenceParms().OnStart(delegate() 
        {
        }).OnComplete(delegate () 
        {
            // The action runs only after the popup reports back, not when the animation ends.
            Scene.ShowPopup("CommonPopup", (_type == DAILYITEM_TYPE.HINT) ? "RewardHintPopup" : "RewardSkinPopup", delegate(object _param) 
            {
                if(_action != null)
                {
                    _action();
                }
            });
        }));
        // The colour and scale tweens share a start time and length, so the check fades in and
        // grows together.
        seq.Insert(0.0f, HOTween.To(this.checkObj, 0.3f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseInOutCubic)));
        seq.Insert(0.0f, HOTween.To(this.checkObj.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInOutCubic)));
        seq.Play();
    }
}
