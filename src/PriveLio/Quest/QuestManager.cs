using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PriveLio.Quest
{
	//=======================================================
	/// <summary>
	/// Creates and tracks every quest of the game and runs OnAchievedQuest's coroutines when one
	/// is achieved.
	/// </summary>
	public class QuestManager : MonoBehaviour
	{
		public static List<Quest> Quests = new List<Quest>();
		public static event Func<Quest, IEnumerator> OnAchievedQuest;

		static QuestManager instance;

		//-----------------------------------------------------
		void Awake()
		{
			instance = this;
			Quests = new List<Quest>();
			foreach( var type in typeof(Quest).Assembly.GetTypes() )
			{
				if( type.IsSubclassOf(typeof(Quest)) && !type.IsAbstract )
					Quests.Add((Quest)Activator.CreateInstance(type));
			}
			foreach( var quest in Quests ) quest.BeginTracking();
		}

		//-----------------------------------------------------
		internal static void Achieved(Quest _quest)
		{
			if( OnAchievedQuest == null ) return;
			foreach( Func<Quest, IEnumerator> handler in OnAchievedQuest.GetInvocationList() )
				instance.StartCoroutine(handler(_quest));
		}

		//-----------------------------------------------------
		void OnDestroy()
		{
			foreach( var quest in Quests ) quest.EndTracking();
		}

		//-----------------------------------------------------
		void OnApplicationQuit()
		{
			foreach( var quest in Quests ) quest.EndTracking();
			OnAchievedQuest = null;
		}
	}
}
