namespace PriveLio
{
	//=======================================================
	public static class BMTool
	{
		/// <summary>An index below _count.</summary>
		public static int GetUniqueIndex(int _count)
		{
			return UnityEngine.Random.Range(0, _count);
		}
	}
}
