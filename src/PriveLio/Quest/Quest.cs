namespace PriveLio.Quest
{
	//=======================================================
	/// <summary>
	/// A quest starts ACHIEVED when its saved data says so, else TRACKING. Turning ACHIEVED later
	/// tells QuestManager, which shows it.
	/// </summary>
	public abstract class Quest
	{
		public abstract int GroupIndex { get; }
		public abstract int Index { get; }
		public abstract string Title { get; }
		public abstract string Description { get; }
		public abstract string RewardItemName { get; }
		public abstract int RewardCount { get; }
		public abstract string ID { get; }
		protected abstract bool IsAchieved { get; }

		STATE state;

		public STATE State
		{
			get { return state; }
			protected set
			{
				bool turned = value == STATE.ACHIEVED && state != STATE.ACHIEVED;
				state = value;
				if( turned ) QuestManager.Achieved(this);
			}
		}

		protected Quest()
		{
			state = IsAchieved ? STATE.ACHIEVED : STATE.TRACKING;
		}

		public abstract void BeginTracking();
		public abstract void EndTracking();
	}
}
