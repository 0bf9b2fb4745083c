/*
 * Shows the level-cleared popup and applies the result of the finished level. OnEnterPopup reads
 * an object array of stars, moves, an editor flag, a package number and a level index. Outside
 * editor mode it merges the run into the saved record and unlocks the next level or package. It
 * then raises the static events and logs an analytics event. In every mode, after a short delay,
 * the stars animate one after another as a chain of HOTween sequences, followed by the closing
 * effects. The buttons either replay the level or move on from the packageNum and levelIndex that
 * OnEnterPopup stored.
 */
using System;
using Data;
using Holoville.HOTween;
using UnityEngine;

public class ClearPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    /// <summary>
    /// Raised with the package number and level index after the records are saved, and only outside
    /// editor mode.
    /// </summary>
    public static Action<int, int> OnClearedLevel;
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    [SerializeField] private tk2dTextMesh currLevelText;
    [SerializeField] private tk2dSlicedSprite[] starObjs;
    [SerializeField] private tk2dTextMesh currMoveText;
    [SerializeField] private tk2dTextMesh bestMoveText;
    [SerializeField] private tk2dTextMesh designMoveText;
    [SerializeField] private GameObject[] starEffectObjs;
    [SerializeField] private ParticleSystem starEffect;
    [SerializeField] private GameObject starEffectShine;
    [SerializeField] private GameObject[] starEffectStarObjs;
    [SerializeField] private GameObject fireWork;

    /// <summary>
    /// Set in OnEnterPopup and read again by the "next" button, which advances them before passing
    /// them to the next scene.
    /// </summary>
    private int packageNum;
    private int levelIndex;
    private LevelData levelData;
    private bool isEditorMode;

    /// <summary>
    /// Raised with no arguments right after OnClearedLevel, under the same condition.
    /// </summary>
    public static Action OnCollectStars;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        // A parameter that is not an object array returns at once, so there is no sound, no record
        // update and no animation.
        if (param == null || !(param is object[]))
        {
            return;
        }
        BMSoundHelper.Play("Clearpopup", false);

        // Expected layout: [0] stars earned, [1] move count, [2] editor flag, [3] package number,
        // [4] level index; the unboxing casts throw if an entry has another type or the array is
        // shorter than five.
        object[] p = (object[])param;
        int earnedStar = (int)p[0];
        int moveCnt = (int)p[1];
        isEditorMode = (bool)p[2];
        packageNum = (int)p[3];
        levelIndex = (int)p[4];

        if (!isEditorMode)
        {
            levelData = DataContainer<Root>.Data.packageData[packageNum].levels[levelIndex];
            currLevelText.text = DataContainer<Root>.Data.packageData[packageNum].display + " " + (levelIndex + 1);
            for (int i = 0; i < starObjs.Length; i++)
            {
                // Stars start at zero scale and fully transparent so that StarAnimation can grow
                // and fade them in.
                starObjs[i].transform.localScale = Vector3.zero;
                starObjs[i].color = new Color(1f, 1f, 1f, 0f);
            }
            currMoveText.text = moveCnt + "";
            // The best-move label is filled before this run is merged below, so it shows the
            // previous record.
            bestMoveText.text = "Best Move : " + levelData.record.bestMove;
            designMoveText.text = "Design Move : " + levelData.designMove;
            // Keeps the lower move count and the higher star count, e.g. stored best 12 and this
            // run 9 gives 9, while stored stars 3 and earned 2 stays 3.
            levelData.record.bestMove = moveCnt < levelData.record.bestMove ? moveCnt : levelData.record.bestMove;
            levelData.record.earnedStar = earnedStar > levelData.record.earnedStar ? earnedStar : levelData.record.earnedStar;
            levelData.SaveContext();

            // Unlock order: open the next level of the same package if there is one; otherwise
            // mark the package cleared and open the next package and its first level; in the last
            // package, only mark it cleared.
            if (levelIndex + 1 < DataContainer<Root>.Data.packageData[packageNum].levels.Length)
            {
                DataContainer<Root>.Data.packageData[packageNum].levels[levelIndex + 1].record.isOpened = true;
                DataContainer<Root>.Data.packageData[packageNum].levels[levelIndex + 1].SaveContext();
            }
            else
            {
                if (packageNum + 1 < DataContainer<Root>.Data.packageData.Length)
                {
                    DataContainer<Root>.Data.packageData[packageNum].record.isCleared = true;
                    DataContainer<Root>.Data.packageData[packageNum].SaveContext();

                    DataContainer<Root>.Data.packageData[packageNum + 1].record.isOpened = true;
                    DataContainer<Root>.Data.packageData[packageNum + 1].SaveContext();

                    DataContainer<Root>.Data.packageData[packageNum + 1].levels[0].record.isOpened = true;
                    DataContainer<Root>.Data.packageData[packageNum + 1].levels[0].SaveContext();
                }
                else
                {
                    DataContainer<Root>.Data.packageData[packageNum].record.isCleared = true;
                    DataContainer<Root>.Data.packageData[packageNum].SaveContext();
                    Debug.Log("All Clear~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
                }
            }

            if (OnClearedLevel != null)
            {
                OnClearedLevel(packageNum, levelIndex);
            }
            if( null != OnCollectStars )
            {
                OnCollectStars();
            }

            // For example, package 1 and level index 2 give the event name "Level_23", with the
            // earned stars as its value.
            DWATTHelper.logEvent("Level_" + (packageNum * 20 + levelIndex + 1), earnedStar);
        }
        // Runs in editor mode too, driven only by the earned star count.
        StartCoroutine(CoClearAnimation(0.5f, earnedStar));
    }

    /// <summary>
    /// Hides the per-star effects, the shine and the fireworks so the next opening starts from a
    /// blank state.
    /// </summary>
    public void OnLeavePopup()
    {
        for (int i = 0; i < starEffectObjs.Length; i++)
        {
            starEffectObjs[i].SetActive(false);
        }
        StopStarEffect();

        fireWork.SetActive(false);
    }

    /// <summary>
    /// The pressed item's GameObject name selects the action.
    /// </summary>
    private void OnButton(tk2dUIItem _button)
    {
        ButtonAction(_button.name);
    }

    private void ButtonAction(string _buttonName)
    {
        BMSoundHelper.Play("UIclick", false);
        switch (_buttonName)
        {
            case "retry":
                // Retry closes back to the play scene without level arguments.
                Scene.ClosePopup("ClearPopup", "PlayScene");
                break;
            case "next":
                if (isEditorMode)
                {
                    Scene.ClosePopup("ClearPopup", "EditorScene");
                }
                else
                {
                    // Follows the same order as the unlock logic in OnEnterPopup. It goes to the
                    // next level, or else to level 0 of the next package. After the last package
                    // it clears isPlaying, opens the package scene with true and fades out the
                    // music.
                    if (levelIndex + 1 < DataContainer<Root>.Data.packageData[packageNum].levels.Length)
                    {
                        levelIndex++;
                        Scene.ClosePopup("ClearPopup", new object[] { "PlayScene", packageNum, levelIndex });
                    }
                    else
                    {
                        if (packageNum + 1 < DataContainer<Root>.Data.packageData.Length)
                        {
                            packageNum++;
                            levelIndex = 0;
                            Scene.ClosePopup("ClearPopup", new object[] { "PlayScene", packageNum, levelIndex });
                        }
                        else
                        {
                            DataContainer<Root>.Data.gameData.record.isPlaying = false;
                            DataContainer<Root>.Data.gameData.SaveContext();

                            Scene.ClosePopup("ClearPopup", new object[] { "PackageScene", true });

                            BMSoundHelper.StopBGM( 0, true, 0.5f );
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Waits _delay seconds, then starts the star chain at index 0.
    /// </summary>
    private System.Collections.IEnumerator CoClearAnimation(float _delay, int _starCount)
    {
        yield return new WaitForSeconds(_delay);

        StarAnimation(0, _starCount);
    }

    /// <summary>
    /// Builds one sequence per star. Its completion handler starts the next star until _starCount
    /// is reached, and then plays the closing effects.
    /// </summary>
    private void StarAnimation(int _index, int _starCount)
    {
        Sequence seq = new Sequence(new SequenceParms()
            .OnStart(delegate ()
            {
                // The sound depends on the star's position; an index past 2 plays no sound but
                // still turns on its effect object.
                switch ( _index )
                {
                    case 0:
                        BMSoundHelper.Play("star1st", false );
                        break;
                    case 1:
                        BMSoundHelper.Play("star2nd", false );
                        break;
                    case 2:
                        BMSoundHelper.Play("star3rd", false );
                        break;
                }

                starEffectObjs[_index].SetActive(true);
            })
            .OnComplete(delegate ()
            {
                // The pre-increment changes the captured parameter, so the incremented index is
                // passed to the next call.
                if (++_index < _starCount)
                {
                    StarAnimation(_index, _starCount);
                }
                else
                {
                    PlayStarEffect(_starCount);
                    // Fireworks appear only for a three-star result.
                    fireWork.SetActive(3 == _starCount);
                }
            })
        );

        // Scale goes to 2x over 0–0.15s, alpha goes to 1 over 0–0.3s, then scale eases back to 1x
        // from 0.15s to 0.4s, so each star takes 0.4s.
        seq.Insert(0, HOTween.To(starObjs[_index].transform, .15f, new TweenParms().Prop("localScale", Vector3.one * 2f).Ease(EaseType.Linear)));
        seq.Insert(0, HOTween.To(starObjs[_index], .3f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 1f))));
        seq.Insert(.15f, HOTween.To(starObjs[_index].transform, .25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInOutBack)));

        seq.Play();
    }

    private void PlayStarEffect(int _starCount)
    {
        // The shine appears only for three stars, and only the first _starCount effect stars are
        // enabled.
        starEffectShine.SetActive(3 == _starCount);
        for (int i = 0; i < _starCount; i++)
        {
            starEffectStarObjs[i].SetActive(true);
        }
        starEffect.Play();
    }

    /// <summary>
    /// Hides every effect star whatever the earned count was, then stops the particles.
    /// </summary>
    private void StopStarEffect()
    {
        starEffectShine.SetActive(false);
        for (int i = 0; i < starEffectStarObjs.Length; i++)
        {
            starEffectStarObjs[i].SetActive(false);
        }
        starEffect.Stop();
    }
}
