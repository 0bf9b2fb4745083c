/*
 * Shows the daily reward row and grants one reward per claim. Each opening fills the row with
 * pooled DailyItem objects, and leaving returns them to the pool. A claim, by button or Escape,
 * marks the slot at the saved dailyItemIndex. When the item's check finishes, it grants a hint
 * count or unlocks a skin, advances the index, saves, stores today's date in PlayerPrefs and
 * closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    [SerializeField] private Transform itemRoot;

    /// <summary>
    /// Parallel to itemValue by slot index. For HINT slots the value is a hint count; for other
    /// slots it is the index into skinData that gets unlocked.
    /// </summary>
    private DAILYITEM_TYPE[] itemTypes = new DAILYITEM_TYPE[]
    {
        DAILYITEM_TYPE.HINT, DAILYITEM_TYPE.HINT, DAILYITEM_TYPE.HINT, DAILYITEM_TYPE.HINT, DAILYITEM_TYPE.SKIN
    };

    private int[] itemValue = new int[]
    {
        1, 1, 2, 1, 20
    };

    private List<DailyItem> dailyItemList = new List<DailyItem>();

    private bool isClaimed;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        // Reset on every opening so that each opening allows exactly one claim.
        isClaimed = false;
        CreateDailyItem();
    }

    public void OnLeavePopup()
    {
        DestroyDailyItem();
    }

    private void OnEscape()
    {
        ButtonAction("claim");
    }

    private void OnButton(tk2dUIItem _button)
    {
        ButtonAction(_button.name);
    }

    private void ButtonAction(string _buttonName)
    {
        BMSoundHelper.Play("UIclick", false);
        switch (_buttonName)
        {
            case "claim":
                {
                    // Blocks repeated claims while the check on the item is still running.
                    if (isClaimed)
                        break;
                    isClaimed = true;
                    // The saved index picks the slot and must be lower than the length of both
                    // arrays.
                    int itemIndex = DataContainer<Data.Root>.Data.gameData.record.dailyItemIndex;
                    dailyItemList[itemIndex].SetCheck(itemTypes[itemIndex], delegate ()
                    {
                        switch (itemTypes[itemIndex])
                        {
                            case DAILYITEM_TYPE.HINT:
                                DataContainer<Data.Root>.Data.gameData.record.hintCount += itemValue[itemIndex];
                                break;
                            default:
                                DataContainer<Data.Root>.Data.skinData[itemValue[itemIndex]].record.state = 1;
                                DataContainer<Data.Root>.Data.skinData[itemValue[itemIndex]].SaveContext();
                                break;
                        }
                        DataContainer<Data.Root>.Data.gameData.record.dailyItemIndex++;
                        DataContainer<Data.Root>.Data.gameData.SaveContext();

                        // Stores today's date as a string under "LastDailyPopupTime".
                        PlayerPrefs.SetString("LastDailyPopupTime", System.DateTime.Today.ToString());
                        Scene.ClosePopup("DailyPopup");
                    });
                }
                break;
        }
    }

    private void CreateDailyItem()
    {
        // Slots are spaced 4.75 apart from x = -9.5, so five items sit at -9.5, -4.75, 0, 4.75 and
        // 9.5.
        for (int i = 0; i < Utility.dailyItemCount; i++)
        {
            DailyItem item = BMPool.GetItem("DailyItem", itemRoot).GetComponent<DailyItem>();
            item.transform.localPosition = new Vector3(-9.5f + 4.75f * i, 0f, -1f);
            item.Set(i, itemTypes[i], itemValue[i]);
            dailyItemList.Add(item);
        }
    }

    /// <summary>
    /// Clearing the list after returning items to the pool keeps indices aligned with slots on the
    /// next opening.
    /// </summary>
    private void DestroyDailyItem()
    {
        for (int i = 0; i < dailyItemList.Count; i++)
        {
            BMPool.Abandon(dailyItemList[i].gameObject);
        }
        dailyItemList.Clear();
    }
}
