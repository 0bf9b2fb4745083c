/*
 * Pages through tutorial entries held in parallel title and text arrays, with an animator clip per
 * page. An int array {start, count} limits the popup to that range of pages. Without it, every
 * page is shown and navigation stays enabled. Left and right step the page inside the range, and
 * SetPage refreshes the texts, the counter and the clip.
 */
using UnityEngine;

public class HelpPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    [SerializeField] private Animator videoAnimator;
    [SerializeField] private tk2dTextMesh nameText;
    [SerializeField] private tk2dTextMesh contextText;
    [SerializeField] private tk2dTextMesh pageText;
    [SerializeField] private GameObject[] popupButtons;

    private int pageNum;
    private int pageStart;
    private int pageLimit;

    private string[] titleArr = new string[] {
        "How to play 1" , "How to play 2" , "Change Block" , "Control Type",
        "Soft Switch Tile" , "Hard Switch Tile" , "Weak Tile" , "Teleport Tile" , "Conversion Tile" , "Moving Tile"
    };

    private string[] contextArr = new string[] {
        "Get the block to on the red tile\nswiping the screen\nor using cross button." , "If the block fall out of the edges,\nthe level will be restarted." ,
        "You can change other block\nfrom the shop at the top right." , "You can change the control type\nin the setting at the top right." ,
        "When any part of the block\nis on the tile, it shows\nthe hidden tiles." , "Only when the block is standing\non the tile, it shows\nthe hidden tiles." ,
        "If the block is standing\non the tile, the block will fall." , "It will move the block\nimmediately to the exit location." ,
        "It will convert large block to\nsmall, small block to large." , "It will move the block one space\nin that direction."
    };

    private void Awake()
    {
        // Tutorial clips play at 0.7 of normal speed.
        videoAnimator.speed = .7f;
    }

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        // For example, {4, 2} allows pages 4 and 5. {4, 1} gives pageLimit 5, which is not above
        // 5, so popupButtons[1] shows instead and the counter is hidden.
        if (null != param && param is int[])
        {
            int[] p = (int[])param;

            pageNum = p[0];
            pageStart = p[0];
            pageLimit = p[0] + p[1];
            bool isButtonPage = (pageLimit > pageNum + 1);
            popupButtons[0].SetActive(isButtonPage);
            popupButtons[1].SetActive( ! isButtonPage);
            pageText.gameObject.SetActive(isButtonPage);
        }
        else
        {
            // Without a range, all titleArr entries are reachable, starting at page 0.
            pageNum = 0;
            pageStart = 0;
            pageLimit = titleArr.Length;
            popupButtons[0].SetActive(true);
            popupButtons[1].SetActive(false);
            pageText.gameObject.SetActive(true);
        }

        SetPage();
    }

    public void OnLeavePopup()
    {
        // Switches the animator to its "none" state so no tutorial clip keeps running.
        videoAnimator.Play("none");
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
                Scene.ClosePopup("HelpPopup");
                break;
            case "left":
            case "right":
                pageNum = (_buttonName.Equals("left")) ? pageNum - 1 : pageNum + 1;
                // The clamp keeps pageNum within [pageStart, pageLimit - 1], so pressing at either
                // end leaves the page unchanged.
                pageNum = Mathf.Clamp(pageNum, pageStart, pageLimit - 1);
                SetPage();
                break;
        }
    }

    private void SetPage()
    {
        nameText.text = titleArr[pageNum];
        contextText.text = contextArr[pageNum];
        // The counter is relative to the range, e.g. page 5 with start 4 and limit 6 shows "2/2".
        pageText.text = (pageNum - pageStart + 1) + "/" + (pageLimit - pageStart);
        // The "00" format pads the page number, so page 3 plays "tutorial_03".
        videoAnimator.Play("tutorial_" + pageNum.ToString("00"));
    }
}
