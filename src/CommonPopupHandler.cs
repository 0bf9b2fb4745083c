/*
 * Drives one shared dialog that serves many prompts. The popupType string passed to OnEnterPopup
 * decides the texts, the left-button colour, the layout tweaks and whether the two-button or the
 * single-button set shows. ButtonAction turns the left, right and ok presses into a ClosePopup
 * result: a bool for yes/no prompts, or the name of the next prompt for the rating flow.
 * OnLeavePopup undoes the layout tweaks that only some types apply, so the next type starts from
 * defaults.
 */
using UnityEngine;

public class CommonPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    /// <summary>
    /// Index order follows the string arrays in SetCommonPopup: 0 title, 1 body, 2 left label, 3
    /// right label.
    /// </summary>
    [SerializeField] private tk2dTextMesh[] popupTexts;
    [SerializeField] private tk2dSlicedSprite[] leftButtons;
    [SerializeField] private GameObject hintIcon;
    /// <summary>
    /// Index 0 holds the two-button set and index 1 the single ok set.
    /// </summary>
    [SerializeField] private GameObject[] buttonSet;

    private string popupType;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        // A non-string parameter keeps the current popupType, which OnLeavePopup resets to null.
        if (null != param && (param is string))
        {
            popupType = param.ToString();
        }
        SetCommonPopup();
    }

    public void OnLeavePopup()
    {
        // Undoes the HintPopup body offset, the ContinuePopup label scale, the hint icon and the
        // red left button.
        popupType = null;
        popupTexts[1].transform.localPosition = new Vector3(0f, .8f, -1f);
        popupTexts[2].scale = Vector3.one * 1.2f;
        popupTexts[3].scale = Vector3.one * 1.2f;
        hintIcon.SetActive(false);
        SetLeftButtonColor("grey");
    }

    public void SetCommonPopup()
    {
        // All sets are hidden first so that only the one chosen below is visible.
        for (int i = 0; i < buttonSet.Length; i++)
        {
            buttonSet[i].SetActive(false);
        }

        string[] commonStrArr = null;
        switch (popupType)
        {
            case "BackPopup":
                commonStrArr = new string[] { "Back to Level", "Would you go back\nto the levels?", "Go Back", "Play On" };
                SetLeftButtonColor("red");
                buttonSet[0].SetActive(true);
                break;
            case "HintPopup":
                hintIcon.SetActive(true);
                popupTexts[1].transform.localPosition = new Vector3(0f, -.4f, -1f);
                commonStrArr = new string[] { "Hint for Solution?", "Do you want to solve\nusing hint for this level?", "No", "Yes" };
                buttonSet[0].SetActive(true);
                break;
            case "ExitPopup":
                commonStrArr = new string[] { "Quit the Game?", "Are you sure\nyou want to Quit", "Quit", "Play On" };
                SetLeftButtonColor("red");
                buttonSet[0].SetActive(true);
                break;
            case "RatePopup":
                commonStrArr = new string[] { "Having Fun?", "Are you enjoying\nour game?", "No", "Love it" };
                buttonSet[0].SetActive(true);
                break;
            case "Feedback":
                commonStrArr = new string[] { "Give Us Feedback", "Could you help us\nto make the game better?", "No", "Send" };
                buttonSet[0].SetActive(true);
                break;
            case "Rate":
                commonStrArr = new string[] { "Rate Us!", "Would you like to\nsupport our game by\nleaving a review?", "No", "Sure" };
                buttonSet[0].SetActive(true);
                break;
            // Reward types fill only the title and body; label slots 2 and 3 keep older text, but
            // their button set stays hidden.
            case "RewardHintPopup":
                commonStrArr = new string[] { "Reward", "You get Hint" };
                buttonSet[1].SetActive(true);
                break;
            case "RewardSkinPopup":
                commonStrArr = new string[] { "Reward", "You get Block Skin" };
                buttonSet[1].SetActive(true);
                break;
            case "ContinuePopup":
                commonStrArr = new string[] { "Continue?", "Do you want to continue\nlast unfinished game?", "New Game", "Continue" };
                popupTexts[2].scale = Vector3.one * 1f;
                popupTexts[3].scale = Vector3.one * 1f;
                SetLeftButtonColor("red");
                buttonSet[0].SetActive(true);
                break;
        }

        // Writes only as many text slots as the chosen array has strings.
        for (int i = 0; i < commonStrArr.Length; i++)
        {
            popupTexts[i].text = commonStrArr[i];
        }
    }

    /// <summary>
    /// "close" matches no case in ButtonAction, so Escape only plays the click sound.
    /// </summary>
    private void OnEscape()
    {
        ButtonAction("close");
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
            case "left":
                // For Back and Exit the left button confirms with true; for the other prompts it
                // declines with false. RatePopup passes "Feedback" instead of a bool.
                switch (popupType)
                {
                    case "BackPopup":
                    case "ExitPopup":
                        Scene.ClosePopup("CommonPopup", true);
                        break;
                    case "HintPopup":
                    case "Feedback":
                    case "Rate":
                    case "ContinuePopup":
                        Scene.ClosePopup("CommonPopup", false);
                        break;
                    case "RatePopup":
                        Scene.ClosePopup("CommonPopup", "Feedback");
                        break;
                }
                break;
            case "right":
                // Mirrors the left-button mapping with the bools swapped; RatePopup passes "Rate"
                // instead.
                switch (popupType)
                {
                    case "BackPopup":
                    case "ExitPopup":
                        Scene.ClosePopup("CommonPopup", false);
                        break;
                    case "HintPopup":
                    case "Feedback":
                    case "Rate":
                    case "ContinuePopup":
                        Scene.ClosePopup("CommonPopup", true);
                        break;
                    case "RatePopup":
                        Scene.ClosePopup("CommonPopup", "Rate");
                        break;
                }
                break;
            case "ok":
                // The ok button closes without a result and only for the two reward types.
                switch (popupType)
                {
                    case "RewardHintPopup":
                    case "RewardSkinPopup":
                        Scene.ClosePopup("CommonPopup");
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Builds the sprite name from the colour, e.g. "red" gives "btn_square_red", for every left
    /// button.
    /// </summary>
    private void SetLeftButtonColor(string _color)
    {
        for (int i = 0; i < leftButtons.Length; i++)
        {
            leftButtons[i].spriteName = "btn_square_" + _color;
        }
    }
}
