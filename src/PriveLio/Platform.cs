using UnityEngine;

namespace PriveLio
{
	//=======================================================
	public static class Platform
	{
		public static void Init()
		{
			Context.UncleBill = new UncleBillContext();
			Context.AdManager = new AdManagerV3();
			PriveLio.Store.UncleBill.Init(new PriveLio.Store.StoreBilling());
		}

		//-----------------------------------------------------
		public static bool IsGDPRAgreed
		{
			get { return PlayerPrefs.GetInt("GDPRAgreed") == 1; }
			set { PlayerPrefs.SetInt("GDPRAgreed", value ? 1 : 0); }
		}
	}
}
