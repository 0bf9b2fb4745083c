namespace PriveLio
{
	//=======================================================
	/// <summary>
	/// Reads and writes a public property or field by name.
	/// </summary>
	public static class PropertyExtensions
	{
		public static T GetPropValue<T>(this object obj, string name)
		{
			var prop = obj.GetType().GetProperty(name);
			return (T)(prop != null ? prop.GetValue(obj) : obj.GetType().GetField(name).GetValue(obj));
		}

		//-----------------------------------------------------
		public static void SetPropValue<T>(this object obj, string name, T value)
		{
			var prop = obj.GetType().GetProperty(name);
			if( prop != null ) prop.SetValue(obj, value);
			else obj.GetType().GetField(name).SetValue(obj, value);
		}
	}
}
