/*
 * Shows the settings popup over the shared GameData record. Each button flips a flag or sets the
 * input mode and applies it to the sound helper or to the analytics user property. SetRootData
 * then redraws the indicators after every press. The record is saved once on leaving, and OnQuest
 * reports the control, support and rate actions.
 */
using System;
using Data;
using UnityEngine;

public class SettingPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    /// <summary>
    /// Raised with 0 for a control-type change, 1 for support and 2 for rating.
    /// </summary>
    public static Action<int> OnQuest;

    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    [SerializeField] private GameObject[] settingCheckObjs;
    [SerializeField] private GameObject[] selectObjs;

    private bool isPlayScene;

    private Data.GameData gameData;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        // Tells the music toggle which background track to resume.
        if (null != param && (param is bool))
        {
            isPlayScene = (bool)param;
        }
        gameData = DataContainer<Root>.Data.gameData;
        SetRootData();
    }

    public void OnLeavePopup()
    {
        isPlayScene = false;
        // Toggles change only the in-memory record; they are saved here when the popup closes.
        gameData.SaveContext();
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
                Scene.ClosePopup("SettingPopup");
                break;
            case "music":
                gameData.record.isMusicOn = !gameData.record.isMusicOn;

                BMSoundHelper.EnableBGM = gameData.record.isMusicOn;
                // Turning music on starts the scene's track only if it is not already playing, so
                // a running track does not restart.
                if ( gameData.record.isMusicOn )
                {
                    if ( isPlayScene )
                    {
                        if ( !BMSoundHelper.IsPlaying("BGM_Playscene") )
                        {
                            BMSoundHelper.PlayBGM( "BGM_Playscene", 0, true, true );
                        }
                    }
                    else
                    {
                        if ( !BMSoundHelper.IsPlaying("BGM_Levelscene") )
                        {
                            BMSoundHelper.PlayBGM( "BGM_Levelscene", 0, true, true );
                        }
                    }
                }
                else
                {
                    BMSoundHelper.StopBGM( 0, true, 0.5f );
                }
                break;
            case "sound":
                gameData.record.isSoundOn = !gameData.record.isSoundOn;

                BMSoundHelper.EnableSFX = gameData.record.isSoundOn;
                break;
            case "notification":
                gameData.record.isNotificationOn = !gameData.record.isNotificationOn;

                // The "push_off" property is the inverse of the flag: "1" when notifications are
                // off.
                Firebase.Analytics.FirebaseAnalytics.SetUserProperty("push_off", gameData.record.isNotificationOn ? "0" : "1");
                break;
            case "finger":
            case "joystick":
                // Both buttons share this branch, and the button name decides the input mode.
                gameData.record.isInputFinger = _buttonName.Equals("finger");
                if (OnQuest != null)
                    OnQuest(0);
                break;
            case "support":
                SeltaVex.Share.SendFeedback();
                if (OnQuest != null)
                    OnQuest(1);
                break;
            case "howToPlay":
                Scene.ShowPopup("HelpPopup");
                break;
            case "rate":
                PriveLio.Store.UncleBill.OpenStore(null, true);
                if (OnQuest != null)
                    OnQuest(2);
                break;
            default:
                break;
        }
        // The indicators are refreshed after every press, including names that match no case.
        SetRootData();
    }

    private void SetRootData()
    {
        // Check marks show when a feature is off; selectObjs[0] marks finger input and
        // selectObjs[1] joystick.
        settingCheckObjs[0].SetActive(!gameData.record.isMusicOn);
        settingCheckObjs[1].SetActive(!gameData.record.isSoundOn);
        settingCheckObjs[2].SetActive(!gameData.record.isNotificationOn);
        selectObjs[0].SetActive(gameData.record.isInputFinger);
        selectObjs[1].SetActive(!gameData.record.isInputFinger);
    }
}
