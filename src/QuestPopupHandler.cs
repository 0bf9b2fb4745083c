/*
 * Lists the quests from QuestManager as pooled QuestItem objects laid out in a two-row grid.
 * Quests are ordered by group, then by index within the group. Items are created on opening and
 * returned to the pool on leaving.
 */
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Quest;

public class QuestPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    [SerializeField] private Transform questItemRoot;

    private List<QuestItem> questItems = new List<QuestItem>();

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        CreateQuestItem();
    }

    public void OnLeavePopup()
    {
        DestroyQuestItem();
    }

    private void OnEscape()
    {
        ButtonAction("exit");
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
            case "exit":
                Scene.ClosePopup("QuestPopup");
                break;
        }
    }

    private void CreateQuestItem()
    {
        // Returns any items still listed before new ones are created.
        for (int i = 0; i < questItems.Count; i++)
        {
            BMPool.Abandon(questItems[i].gameObject);
        }
        questItems.Clear();

        List<Quest> questList = QuestManager.Quests;
        // The combined key is GroupIndex * 100 + Index, e.g. group 1 index 3 (103) comes before
        // group 2 index 0 (200).
        questList.Sort((_a, _b) =>
        {
            if (_a.GroupIndex * 100 + _a.Index < _b.GroupIndex * 100 + _b.Index)
            {
                return -1;
            }
            if (_a.GroupIndex * 100 + _a.Index == _b.GroupIndex * 100 + _b.Index)
            {
                return 0;
            }
            return 1;
        });

        for (int i = 0; i < questList.Count; i++)
        {
            QuestItem item = BMPool.GetItem("QuestItem", questItemRoot).GetComponent<QuestItem>();
            item.Set(questList[i]);
            // Even positions go in the top row (y 3.3) and odd ones in the bottom row (y -2.8);
            // each pair moves 12.5 to the right, e.g. i = 3 gives x 7.0, y -2.8.
            item.transform.localPosition = new Vector3(-5.5f + (i / 2) * 12.5f, (i % 2 == 0) ? 3.3f : -2.8f, -.01f);
            questItems.Add(item);
        }
    }

    private void DestroyQuestItem()
    {
        for (int i = 0; i < questItems.Count; i++)
        {
            BMPool.Abandon(questItems[i].gameObject);
        }
    }
}
