/*
 * Runs one puzzle level: it builds a pooled tile grid and a cube from level data, drives the cube
 * from joystick buttons or swipes, and resolves each landing against the tiles under the cube.
 * OnEnterScene picks level, editor, hint-replay or restart mode from its parameter, then either
 * runs the drop-in tweens (SetTileAnimation, then SetCubeAnimation, then StartGame) or calls
 * StartGame at once. Input is accepted only while gameState is PLAY and cube.state is NONE, so
 * landing handling must set the cube back to NONE before the next move. Hints replay stored
 * directions through a self-rescheduling coroutine, and clear or fall ends in a popup or a scene
 * reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Scene controller whose gameState field gates every input handler; CreateTileMap, DestroyTileMap,
/// CreateCube and DestroyCube manage pooled objects across scene entries.
/// </summary>
public class PlaySceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;
	[SerializeField] private Transform objectRoot;
	[SerializeField] private Material[] tileMaterials;
	[SerializeField] private tk2dTextMesh levelText;
	[SerializeField] private tk2dTextMesh moveCountText;
	[SerializeField] private GameObject fastButton;
	[SerializeField] private tk2dSprite fastButtonSprite;
	[SerializeField] private tk2dSprite hintButton;
	[SerializeField] private tk2dTextMesh hintCountText;
    [SerializeField] private GameObject joystick;

	/// <summary>
	/// Static callback raised in OnHintPlay only when a level's hint is paid for the first time,
	/// not on later free replays.
	/// </summary>
	public static System.Action onUseHint;

	private GAME_STATE gameState = GAME_STATE.NONE;

	private int packageNum;
	private int levelIndex;
	private Data.LevelData levelData;

	// 타일맵
	private Tile[ , ] tileMap;
	// 큐브
	
	private Cube cube;

	// 이동 횟수
	private int moveCount;
	// 힌트 인덱스
	private int hintIndex;
	// 빨리 보기 유무
	private bool isDouble;

	/// <summary>
	/// Set from a bool scene parameter; StartGame reads it to start the hint replay once the level
	/// is ready.
	/// </summary>
	private bool isHintMode;
	private bool isEditorMode;

	/// <summary>
	/// Passed to tiles and the cube on creation, and chooses between the drop-in tween chain and an
	/// immediate StartGame.
	/// </summary>
	private bool isStartAnimation;

	public void DoDataExchange()
	{
	}

	public void OnEnterScene(object param)
	{
		// BGM Play
		if(!BMSoundHelper.IsPlaying("BGM_Playscene"))
			BMSoundHelper.PlayBGM("BGM_Playscene");

		
		// Only the array form loads new level data; the bool and null forms reuse packageNum,
		// levelIndex and levelData kept in the fields from an earlier array entry, so an array
		// entry must come first.
		if(param != null && param is object[]) // 레벨 인덱스 & 에디터 맵
		{		
			object[] paramArr = (object[])param;
			// A two-element array reads the level from package data and records it as last played;
			// any other length takes the LevelData from element 2 and saves nothing.
			if(paramArr.Length == 2) // 레벨 인덱스
			{
				packageNum = (int)paramArr[0];
				levelIndex = (int)paramArr[1];

				DataContainer<Data.Root>.Data.gameData.record.lastPlayedPackageNum = packageNum;
				DataContainer<Data.Root>.Data.gameData.record.lastPlayedLevelIndex = levelIndex;
				DataContainer<Data.Root>.Data.gameData.record.isPlaying = true;
				DataContainer<Data.Root>.Data.gameData.SaveContext();

				levelData = DataContainer<Data.Root>.Data.packageData[packageNum].levels[levelIndex];

				levelText.text = DataContainer<Data.Root>.Data.packageData[packageNum].display + " " + (levelIndex + 1).ToString();

				isEditorMode = false;
			}
			else // 에디터 맵
			{
				packageNum = (int)paramArr[0];
				levelIndex = (int)paramArr[1];
				levelData = (Data.LevelData)paramArr[2];

				isEditorMode = true;
			}

            isHintMode = false;
			isStartAnimation = true;
		}
		else if(param != null && param is bool)
		{
			// The bool form is what the hint handler passes through ChangeTo("PlayScene", true).
			isHintMode = (bool)param;
			isStartAnimation = false;
		}
		else // 재시작
		{
			isHintMode = false;
			isStartAnimation = false;
		}

		gameState = GAME_STATE.LOADING;

		fastButton.gameObject.SetActive(false);
		fastButtonSprite.spriteName = "icn_play";
		isDouble = false;

		hintButton.spriteName = levelData.record.isUsedHint ? "icn_hint_use" : "icn_hint";
		hintCountText.text = DataContainer<Data.Root>.Data.gameData.record.hintCount.ToString();

		// 배경 설정
		Director.Instance.SetGameBG(DataContainer<Data.Root>.Data.gameData.record.lastPlayedPackageNum);

		// CreateTileMap also creates the cube on the START tile, so SetMoveCount and the
		// animations below can use it.
		CreateTileMap(levelData);
		
		SetMoveCount(true);

        SetJoystickActive();

		if(isStartAnimation)
			StartCoroutine(SetTileAnimation(0f));
		else
			StartGame();

	}

	public void OnLeaveScene()
	{
		DestroyTileMap();
		DestroyCube();

		// CreateTileMap appends to hintList, so without this clear the next entry would hold the
		// hints twice.
		hintList.Clear();
	}

	private void OnEscape()
	{
		ButtonAction("back");
	}

	private void OnButton(tk2dUIItem _button)
	{
		ButtonAction(_button.name);
	}

	private void ButtonAction(string _buttonName)
	{
		BMSoundHelper.Play("UIclick");

		// Buttons work only while playing with the cube at rest, or during hint replay; in any
		// other state they just play the click sound.
		if(gameState == GAME_STATE.PLAY && cube.state == CUBE_STATE.NONE) // 플레이 상황
		{
			switch(_buttonName)
			{
				case "back": // 뒤로가기
					Scene.ShowPopup("CommonPopup", "BackPopup", (_param) => 
						{ if((bool)_param) 
						{
							DataContainer<Data.Root>.Data.gameData.record.isPlaying = false;
							DataContainer<Data.Root>.Data.gameData.SaveContext();

							Scene.ChangeTo(isEditorMode ? "EditorScene" : "LevelScene");
                            DWATTHelper.endStageEvent(isClear: false);
                        } });
					break;
				case "quest":
					Scene.ShowPopup("QuestPopup");
					break;
				case "shop":
					Scene.ShowPopup("StorePopup", null, (_param) => 
						{
							hintCountText.text = DataContainer<Data.Root>.Data.gameData.record.hintCount.ToString(); 
							cube.SetMaterial();
						});
					break;
				case "setting":
					Scene.ShowPopup("SettingPopup", true, (_param) => { SetJoystickActive(); });
					break;
				case "retry": // 재시작
					gameState = GAME_STATE.GAMEOVER;
					Scene.ChangeTo("PlayScene");
                    DWATTHelper.endStageEvent(isClear: false);
                    break;
				case "hint": // 스테이지 힌트
					// A level whose hint was already paid for replays for free; otherwise with
					// zero hints left the store opens instead of the confirm popup.
					if(!levelData.record.isUsedHint && DataContainer<Data.Root>.Data.gameData.record.hintCount == 0)
						Scene.ShowPopup("StorePopup", null, (_param) => {hintCountText.text = DataContainer<Data.Root>.Data.gameData.record.hintCount.ToString();});
					else
					{
						Scene.ShowPopup("CommonPopup", "HintPopup", (_param) => 
							{ if((bool)_param) 
							{
								// If moves were already made, the scene reloads in hint mode so
								// the replay starts from the start tile; with no moves it replays
								// in place.
								if(moveCount > 0)
									Scene.ChangeTo("PlayScene", true);
								else
									OnHintPlay();
							} } ); 
					}
					break;
			}
		}
		else if(gameState == GAME_STATE.HINT) // 힌트 상황
		{
			switch(_buttonName)
			{
				case "back":
					// WAIT plus StopAllCoroutines halts CoHintRoutine while the popup is open;
					// cancelling restores HINT and restarts the routine with no delay.
					gameState = GAME_STATE.WAIT;
					StopAllCoroutines();
					Scene.ShowPopup("CommonPopup", "BackPopup", (_param) => 
						{ if((bool)_param) 
							{ gameState = GAME_STATE.GAMEOVER; Scene.ChangeTo(isEditorMode ? "EditorScene" : "LevelScene"); DWATTHelper.endStageEvent(isClear: false); }
						else
							{ gameState = GAME_STATE.HINT; StartCoroutine(CoHintRoutine(0f)); }
						} ); 
					break;
				case "fast": // 빨리 보기
					isDouble = !isDouble;
					fastButtonSprite.spriteName = isDouble ? "icn_play_2x" : "icn_play";
					break;
				case "retry": // 재시작
					gameState = GAME_STATE.GAMEOVER;
					Scene.ChangeTo("PlayScene");
                    DWATTHelper.endStageEvent(isClear: false);
                    break;
			}
		}
	}

	void OnHintPlay()
	{
		// Hint stock is charged and the level marked used only on the first replay for that level.
		if(!levelData.record.isUsedHint)
		{
			DataContainer<Data.Root>.Data.gameData.record.hintCount--;
			hintCountText.text = DataContainer<Data.Root>.Data.gameData.record.hintCount.ToString();
			DataContainer<Data.Root>.Data.gameData.record.usedHintCount++;
			DataContainer<Data.Root>.Data.gameData.SaveContext();

			levelData.record.isUsedHint = true;
			levelData.SaveContext();

			hintButton.spriteName = "icn_hint_use";

			// 퀘스트 진행
			if(onUseHint != null)
				onUseHint();

			// 트래커
			DWATTHelper.logEvent ("Use_Hint", packageNum, levelIndex);
		}

		gameState = GAME_STATE.HINT;
		hintIndex = 0;
		isDouble = false;

		fastButton.gameObject.SetActive(true);

		StartCoroutine(CoHintRoutine(.5f));
	}

    void SetJoystickActive()
    {
        // Joystick and swipe modes exclude each other; each input handler checks the same
        // isInputFinger flag.
        joystick.SetActive(!DataContainer<Data.Root>.Data.gameData.record.isInputFinger);
    }

	// 조이스틱 버튼 이벤트
	void OnJoystick(tk2dUIItem _button)
	{
        if(DataContainer<Data.Root>.Data.gameData.record.isInputFinger)
            return;

        if(gameState == GAME_STATE.PLAY && cube.state == CUBE_STATE.NONE) // 플레이 상황
		{
			switch(_button.name)
			{
				case "up":
					cube.Move(CUBE_DIRECTION.UP);
					break;
				case "right":
					cube.Move(CUBE_DIRECTION.RIGHT);
					break;
				case "down":
					cube.Move(CUBE_DIRECTION.DOWN);
					break;
				case "left":
					cube.Move(CUBE_DIRECTION.LEFT);
					break;
			}
		}
	}

	/// <summary>
	/// Vector3.zero serves as the "no press in progress" marker between touch down and release.
	/// </summary>
	private Vector3 touchVec = Vector3.zero;

	// 손가락 입력
	private void OnTouchPadDown()
	{
        if(!DataContainer<Data.Root>.Data.gameData.record.isInputFinger)
            return;

        if(gameState == GAME_STATE.PLAY && cube.state == CUBE_STATE.NONE && touchVec.Equals(Vector3.zero))
			{ touchVec = Input.mousePosition; }
	}
	
	private void OnTouchPadRelease()
	{
        if(!DataContainer<Data.Root>.Data.gameData.record.isInputFinger)
            return;
        
        if(gameState == GAME_STATE.PLAY && cube.state == CUBE_STATE.NONE && !touchVec.Equals(Vector3.zero))
		{
			// Becomes the drag vector; the larger axis wins and under 5 units does nothing, e.g. a
			// drag of (30, -10) moves RIGHT and (3, 2) is ignored.
			touchVec =  Input.mousePosition - touchVec;

			if(Mathf.Abs(touchVec.x) > Mathf.Abs(touchVec.y))
			{
				if(touchVec.x > 5f)
					cube.Move(CUBE_DIRECTION.RIGHT);
				else if(touchVec.x < -5f)
					cube.Move(CUBE_DIRECTION.LEFT);
			}
			else
			{
				if(touchVec.y > 5f)
					cube.Move(CUBE_DIRECTION.UP);
				else if(touchVec.y < -5f)
					cube.Move(CUBE_DIRECTION.DOWN);
			}

			// Reset even when no move fired, so the next press is recorded.
			touchVec = Vector3.zero;
		}
	}
	

	/// <summary>
	/// Maps (int)TILE_TYPE to an index into tileMaterials: types 0 to 2 share material 0 and types
	/// 3 to 11 use 1 to 9, so tile types must lie in 0 to 11.
	/// </summary>
	private int[] tileMaterialIndex =
	{
		0,
		0,
		0,
		1,
		2,
		3,
		4,
		5,
		6,
		7,
		8,
		9
	};

	private List<int> hintList = new List<int>();

	// 타일맵 생성
	private void CreateTileMap(Data.LevelData _levelData)
	{
		tileMap = new Tile[Utility.tileMapMaxSize.x, Utility.tileMapMaxSize.y];

		TILE_TYPE tileType = TILE_TYPE.NONE;

		for(int y = 0; y < Utility.tileMapMaxSize.y; y++)
		{
			for(int x = 0; x < Utility.tileMapMaxSize.x; x++)
			{
				Tile tile = BMPool.GetItem("Tile", objectRoot).GetComponent<Tile>();
				// Tile types are stored row by row, so cell (x, y) is element y times the map
				// width plus x; with width W, cell (2, 1) is element W + 2.
				tileType = (TILE_TYPE)_levelData.tileType[y * Utility.tileMapMaxSize.x + x];
				tile.SetTile(tileType, new Point(x, y), isStartAnimation);
				tile.SetMaterial(tileMaterials[tileMaterialIndex[(int)tileType]]);
				tileMap[x, y] = tile;

				if(tileType == TILE_TYPE.START)
					CreateCube(new Point(x, y));
			}
		}

		// Effect targets are given as [x, y] pairs and must lie inside the map.
		if(_levelData.tileEffectInfo != null)
		{
			for(int i = 0; i < _levelData.tileEffectInfo.Length; i++)
				tileMap[_levelData.tileEffectInfo[i].targetPoint[0], _levelData.tileEffectInfo[i].targetPoint[1]].SetEffectPoint(_levelData.tileEffectInfo[i].effectPoint);
		}

		for(int i = 0; i < _levelData.hint.Length; i++)
			hintList.Add(_levelData.hint[i]);
	}
	
	// 타일맵 파기
	private void DestroyTileMap()
	{
		for(int y = 0; y < Utility.tileMapMaxSize.y; y++)
		{
			for(int x = 0; x < Utility.tileMapMaxSize.x; x++)
			{
				BMPool.Abandon(tileMap[x, y].gameObject);
			}
		}

		tileMap = null;
	}
	
	// 큐브 생성
	private void CreateCube(Point _startPoint)
	{
		cube = BMPool.GetItem("Cube", objectRoot).GetComponent<Cube>();
		cube.Set((CUBE_TYPE)levelData.cubeType, _startPoint, isStartAnimation, OnTileCheck);
	}
	
	// 큐브 파기
	private void DestroyCube()
	{
		BMPool.Abandon(cube.gameObject);
		cube = null;
	}

	// 무브 카운트 설정
	private void SetMoveCount(bool isInit = false)
	{
		// On init the count resets to 0; otherwise it rises by one per call, and each OnTileCheck
		// call makes one.
		moveCount = isInit ? 0 : ++moveCount;
		moveCountText.text = "Move : " + moveCount;
	}

	// 밟고 있는 타일 검사
	private void OnTileCheck()
	{
		SetMoveCount();

		int hiddenCount = 0;
		int weakCount = 0;
		List<Tile> softSwitchList = new List<Tile>();

		// 밟고 있는 타일 검사
		for(int i = 0; i < cube.point.Length; i++)
		{
			if(cube.point[i].x < 0 || cube.point[i].x > Utility.tileMapMaxSize.x - 1)
			{
				GameOver(i);
				return;
			}

			if(cube.point[i].y < 0 || cube.point[i].y > Utility.tileMapMaxSize.y - 1)
			{
				GameOver(i);
				return;
			}

			if(tileMap[cube.point[i].x, cube.point[i].y].state == TILE_STATE.NONE)
			{
				GameOver(i);
				return;
			}

			// With direction NONE only the tile under point[0] decides the effect; other cube
			// types react to fewer tile kinds than NORMAL.
			if(cube.direction == CUBE_DIRECTION.NONE)
			{
				if(cube.type == CUBE_TYPE.NORMAL)
				{
					// Cases that return leave cube.state unchanged here, so the called tile or
					// cube action must end the busy state.
					switch(tileMap[cube.point[0].x, cube.point[0].y].type)
					{
						case TILE_TYPE.GOAL:
							gameState = GAME_STATE.CLEAR;
							cube.Clear();
							Invoke("ClearStage", .5f);
							return;
						case TILE_TYPE.SOFT_SWITCH:
							ApplySwitchTile(tileMap[cube.point[0].x, cube.point[0].y]);
							return;
						case TILE_TYPE.HARD_SWITCH:
							ApplySwitchTile(tileMap[cube.point[0].x, cube.point[0].y]);
							return;
						case TILE_TYPE.HIDDEN:
							hiddenCount++;
							break;
						case TILE_TYPE.WEAK:
							tileMap[cube.point[0].x, cube.point[0].y].WeakTileAction(GameOver);
							return;
						case TILE_TYPE.TELEPORT:
							cube.Teleportation(tileMap[cube.point[0].x, cube.point[0].y].effectPoint[0]);
							return;
						case TILE_TYPE.MOVING_WALKER:
							cube.MovingWalker(tileMap[cube.point[0].x, cube.point[0].y].effectPoint[0]);
							return;
						case TILE_TYPE.SCALE:
							cube.SizeChange();
							return;
					}
				}
				else
				{
					switch(tileMap[cube.point[0].x, cube.point[0].y].type)
					{
						case TILE_TYPE.SOFT_SWITCH:
							ApplySwitchTile(tileMap[cube.point[0].x, cube.point[0].y]);
							return;
						case TILE_TYPE.HIDDEN:
							hiddenCount++;
							break;
						case TILE_TYPE.WEAK:
							weakCount++;
							break;
						case TILE_TYPE.SCALE:
							cube.SizeChange();
							return;
					}
				}
			}
			else
			{
				// In any other direction every occupied cell is checked; soft switches are
				// gathered and applied after the loop.
				switch(tileMap[cube.point[i].x, cube.point[i].y].type)
				{
					case TILE_TYPE.SOFT_SWITCH:
						softSwitchList.Add(tileMap[cube.point[i].x, cube.point[i].y]);
						break;
					case TILE_TYPE.HIDDEN:
						hiddenCount++;
						break;
					case TILE_TYPE.WEAK:
						weakCount++;
						break;
				}
			}
		}

		// When switches fire, cube.state is reset by the AppearHiddenTile callbacks instead of
		// directly.
		if(softSwitchList.Count > 0)
		{
			for(int i = 0 ; i < softSwitchList.Count; i++)
				ApplySwitchTile(softSwitchList[i]);
		}
		else
		{
			// 사운드
			if(hiddenCount > 0)
				BMSoundHelper.Play("Hidden");
			// Hidden and Weak sounds can both play on one landing; Basic plays only when neither
			// was counted.
			if(weakCount > 0)
				BMSoundHelper.Play("Weak");
			if(hiddenCount == 0 && weakCount == 0)
				BMSoundHelper.Play("Basic");

			cube.state = CUBE_STATE.NONE;
		}
	}

	// 스위치 타일 작동
	private void ApplySwitchTile(Tile _tile)
	{
		BMSoundHelper.Play(_tile.type == TILE_TYPE.SOFT_SWITCH ? "Softswitch" : "Hardswitch");

		// 오프이면 온, 온이면 오프
		bool isSwitchOn = _tile.state == TILE_STATE.SWITCH_OFF;

		for(int i = 0; i < _tile.effectPoint.Count; i++)
		{
			// Each target tile gets a callback that frees the cube, so input resumes once the
			// hidden tiles have changed.
			tileMap[_tile.effectPoint[i].x, _tile.effectPoint[i].y].AppearHiddenTile(isSwitchOn, () => {cube.state = CUBE_STATE.NONE;});
		}

		_tile.state = isSwitchOn ? TILE_STATE.SWITCH_ON : TILE_STATE.SWITCH_OFF;
	}


	// 스테이지 클리어
	private void ClearStage()
	{
		if(moveCount < levelData.record.bestMove)
			levelData.record.bestMove = moveCount;

		int score = 1;
		// Stars come from move count against the design count: with designMove 15, up to
		// ceil(16.5) = 17 moves gives 3, up to ceil(25.5) = 26 gives 2, more gives 1.
		if(moveCount <= Mathf.CeilToInt(levelData.designMove * 1.1f))
			score = 3;
		else if(moveCount <= Mathf.CeilToInt(levelData.designMove * 1.7f))
			score = 2;

        // Tracker
        DWATTHelper.endStageEvent(isClear: true, levelScore: score);

        Scene.ShowPopup("ClearPopup", new object[]{score, moveCount, isEditorMode, packageNum, levelIndex}, (_param) => 
			{ 
				// A three-element reply is a scene name plus two ints forwarded as an array;
				// another length passes element 1 as a bool; a plain non-null reply is a scene
				// name; null does nothing.
				if(_param != null && _param is object[]) // 광고 시스템 때문에 이런 라우팅이 생김
				{
					object[] param = (object[])_param;
					if(param.Length == 3)
						Scene.ChangeTo(param[0].ToString(), new object[]{(int)param[1], (int)param[2]});
					else
						Scene.ChangeTo(param[0].ToString(), (bool)param[1]);
				} else if(_param != null) // 다음 레벨(레벨 인덱스) & 레이팅 & 메인 화면
					Scene.ChangeTo(_param.ToString());
			} );
	}

	// 게임 오버
	private void GameOver(int _dropPointIndex)
	{
		gameState = GAME_STATE.GAMEOVER;

		CUBE_DIRECTION direction = cube.direction;

		// When point 0 fell during a move, point 1 is checked: if it is also off the map or empty,
		// direction becomes NONE, otherwise (int)direction + 2 mod 4, so enum value 1 becomes 3
		// and 3 becomes 1.
		if(direction != CUBE_DIRECTION.NONE && _dropPointIndex == 0)
		{
			if(cube.point[1].x < 0 || cube.point[1].x > Utility.tileMapMaxSize.x - 1 ||
				cube.point[1].y < 0 || cube.point[1].y > Utility.tileMapMaxSize.y - 1 ||
				tileMap[cube.point[1].x, cube.point[1].y].state == TILE_STATE.NONE )
			{
				direction = CUBE_DIRECTION.NONE;
			}
			else
			{
				direction = (CUBE_DIRECTION)(((int)cube.direction + 2) % 4);
			}
		}

		// After the fall the scene reloads with no parameter, which takes the restart branch of
		// OnEnterScene.
		cube.Death(direction, _dropPointIndex, () => {Scene.ChangeTo("PlayScene");DWATTHelper.endStageEvent(isClear: false);});		
	}

	IEnumerator CoHintRoutine(float _delay = 0f)
	{
		yield return new WaitForSeconds(_delay);

		// If the cube is still moving, no hint is used this tick; the routine reschedules and
		// tries again.
		if(gameState == GAME_STATE.HINT && cube.state == CUBE_STATE.NONE)
		{
			cube.Move((CUBE_DIRECTION)hintList[hintIndex++]);
		}

		// Steps come every 0.45 seconds, or 0.25 with isDouble; after the last hint is used,
		// control returns to PLAY.
		if(gameState != GAME_STATE.GAMEOVER && hintIndex < hintList.Count)
			StartCoroutine(CoHintRoutine(isDouble ? .25f : .45f));
		else
			gameState = GAME_STATE.PLAY;
	}

	

	// 튜토리얼 인덱스
	private int[] tutorialIndexArr = {0, 1, 2, 10, 1000, 1010, 2000, 3000, 4000};
	// 팝업 인덱스
	private int[] pageIndexArr = {0, 2, 3, 4, 5, 6, 7, 8, 9};
	// 페이지 리밋
	private int[] pageLimitArr = {2, 1, 1, 1, 1, 1, 1, 1, 1};

	// 타일 애니메이션
	IEnumerator SetTileAnimation(float _delay)
	{
		yield return new WaitForSeconds(_delay);

		SequenceParms seqParms = new SequenceParms();
		seqParms.OnComplete(() => { SetCubeAnimation(); });
		Sequence seq = new Sequence(seqParms);

		for(int y = 0; y < Utility.tileMapMaxSize.y; y++)
		{
			for(int x = 0; x < Utility.tileMapMaxSize.x; x++)
			{
				if(tileMap[x, y].state != TILE_STATE.NONE)
				{
					// Each non-empty tile tweens to local y 0 over 0.7 seconds, starting at a
					// random 0.2 to 0.6 seconds because Random.Range on ints excludes 7.
					seq.Insert(Random.Range(2, 7) * .1f, HOTween.To(tileMap[x, y].transform, 0.7f, new TweenParms()
                .Prop("localPosition", new Vector3(tileMap[x, y].transform.localPosition.x, 0f, tileMap[x, y].transform.localPosition.z))
                .Ease(EaseType.EaseInCubic)) );
				}
			}
		}

		seq.Play();
	}

	// 큐브 애니메이션
	void SetCubeAnimation()
	{
		SequenceParms seqParms = new SequenceParms();
		seqParms.OnComplete(() => { StartGame(); });
		Sequence seq = new Sequence(seqParms);

		// Lowers the cube to half a tile height over 0.3 seconds; completion calls StartGame.
		seq.Insert(0f, HOTween.To(cube.transform, 0.3f, new TweenParms()
                    .Prop("localPosition", new Vector3(cube.transform.localPosition.x, Utility.tileSize.y * .5f, cube.transform.localPosition.z))
                    .Ease(EaseType.EaseInCubic)) );

		seq.Play();
	}

	// 게임 시작
	void StartGame()
	{
		gameState = GAME_STATE.PLAY;

		// Example: package 1, level index 10 gives 1010, matching entry 5 and opening help page 6
		// with limit 1.
		int index = packageNum * 1000 + levelIndex;

		for(int i = 0; i < tutorialIndexArr.Length; i++)
		{
			// A tutorial shows once, only while the saved lastTutorialIndex is below this level's
			// index; WAIT blocks input until the HelpPopup reply sets PLAY.
			if(tutorialIndexArr[i] == index && DataContainer<Data.Root>.Data.gameData.record.lastTutorialIndex < index)
			{
				DataContainer<Data.Root>.Data.gameData.record.lastTutorialIndex = index;
				DataContainer<Data.Root>.Data.gameData.SaveContext();

				gameState = GAME_STATE.WAIT;

				StartCoroutine(TutorialPopup(i));

				break;
			}
		}

		if(isHintMode) // 힌트
			OnHintPlay();

        else // 일반
            DWATTHelper.startStageEvent("Level_" + (packageNum*20 + (levelIndex+1)).ToString());
	}

	// 튜토리얼 팝업
	IEnumerator TutorialPopup(int _index)
	{
		yield return new WaitForSeconds(.5f);
		Scene.ShowPopup("HelpPopup", 
			new int[]{pageIndexArr[_index], pageLimitArr[_index]},
			(_param) => { gameState = GAME_STATE.PLAY;} );
	}
}
