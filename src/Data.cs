using UnityEngine;

namespace Data
{
	/// <summary>
	/// Data that keeps saved records: DataContainer calls RestoreRecords after loading.
	/// </summary>
	public interface IRecordOwner
	{
		void RestoreRecords();
	}

	//=======================================================
	/// <summary>
	/// A node of the game data whose record (its saved state) is kept in PlayerPrefs under its key.
	/// </summary>
	public class Node<R> where R : new()
	{
		public R record = new R();
		string key;

		//-----------------------------------------------------
		public void SaveContext()
		{
			PlayerPrefs.SetString(key, JsonUtility.ToJson(record));
		}

		//-----------------------------------------------------
		internal void Bind(string _key)
		{
			key = _key;
			if( PlayerPrefs.HasKey(key) ) record = JsonUtility.FromJson<R>(PlayerPrefs.GetString(key));
		}
	}

	//=======================================================
	public class Root : IRecordOwner
	{
		public GameData gameData;
		public PackageData[] packageData;
		public SkinData[] skinData;

		public int TotalStarCount
		{
			get
			{
				int sum = 0;
				foreach( var package in packageData ) sum += package.EarnedStarCount;
				return sum;
			}
		}

		//-----------------------------------------------------
		public void RestoreRecords()
		{
			if( gameData == null ) gameData = new GameData();
			gameData.Bind("gameData");
			for( int i=0;i<packageData.Length;i++ )
			{
				packageData[i].Bind("package" + i);
				for( int j=0;j<packageData[i].levels.Length;j++ )
					packageData[i].levels[j].Bind("package" + i + "_level" + j);
			}
			for( int i=0;i<skinData.Length;i++ ) skinData[i].Bind("skin" + i);
		}
	}

	//=======================================================
	public class GameData : Node<GameRecord> { }

	public class GameRecord
	{
		public string lastUpdateVersion = "Installed";
		public bool isPlaying;
		public int lastPlayedPackageNum;
		public int lastPlayedLevelIndex;
		public int hintCount = 3;
		public int usedHintCount;
		public int lastTutorialIndex = -1;
		public bool isInputFinger;
		public bool isMusicOn = true;
		public bool isSoundOn = true;
		public bool isNotificationOn = true;
		public bool isRatePopup;
		public int dailyItemIndex;
		public int currSkinIndex;
		public bool isChangeControlType;
		public bool isCollect50Stars, isCollect150Stars, isCollect300Stars;
		public bool isUseFirstHint, isUseTotal10Hints, isUseTotal50Hints;
		public bool isRateGame, isSendFeedback;
	}

	//=======================================================
	public class PackageData : Node<PackageRecord>
	{
		public string display;
		public LevelData[] levels;

		public int EarnedStarCount
		{
			get
			{
				int sum = 0;
				foreach( var level in levels ) sum += level.record.earnedStar;
				return sum;
			}
		}

		public int TotalStarCount { get { return levels.Length * 3; } }
	}

	public class PackageRecord
	{
		public bool isOpened;
		public bool isCleared;
	}

	//=======================================================
	public class LevelData : Node<LevelRecord>
	{
		public int[] tileType;
		public TileEffectInfo[] tileEffectInfo;
		public int[] hint;
		public int designMove;
		public int cubeType;
	}

	public class TileEffectInfo
	{
		public int[] targetPoint;
		public int[] effectPoint;
	}

	public class LevelRecord
	{
		public bool isOpened;
		public int earnedStar;
		public int bestMove = 9999;
		public bool isUsedHint;
	}

	//=======================================================
	public class SkinData : Node<SkinRecord>
	{
		public string name;
	}

	public class SkinRecord
	{
		/// <summary>0 locked, 1 owned, 2 in use.</summary>
		public int state;
	}
}
