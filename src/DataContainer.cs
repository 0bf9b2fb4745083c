using UnityEngine;

//=======================================================
/// <summary>
/// Loads Resources/Data/&lt;T&gt;_&lt;postfix&gt;.json once and puts the saved records back.
/// </summary>
public static class DataContainer<T> where T : class
{
	static string postfix = "A";
	static T data;

	public static T Data
	{
		get
		{
			if( data == null ) Reload();
			return data;
		}
	}

	//-----------------------------------------------------
	public static void SetPostfix(string _postfix)
	{
		if( _postfix == postfix ) return;
		postfix = _postfix;
		data = null;
	}

	//-----------------------------------------------------
	public static void Reload()
	{
		var asset = (TextAsset)Resources.Load("Data/" + typeof(T).Name + "_" + postfix);
		data = JsonUtility.FromJson<T>(asset.text);
		(data as global::Data.IRecordOwner)?.RestoreRecords();
	}
}
