using System.Collections.Generic;
using UnityEngine;

//=======================================================
/// <summary>
/// Moves between scenes and stacks popups. Each scene or popup is a root object named after it,
/// loaded once with Application.LoadLevelAdditive and kept, so its handler keeps its fields.
/// </summary>
public static class Scene
{
	class Popup
	{
		public string name;
		public GameObject root;
		public object param;
		public Callback<object> callback;
	}

	class EscapeListener : MonoBehaviour
	{
		void Update()
		{
			if( Input.GetKeyDown(KeyCode.Escape) ) Scene.OnEscape();
		}
	}

	static readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
	static readonly List<Popup> popups = new List<Popup>();
	static GameObject current;
	static string lockMessage;
	static bool escapeEvent;
	static EscapeListener escapeListener;

	/// <summary> The scene shown, and the open popups from bottom to top. </summary>
	public static string Current { get { return current == null ? null : current.name; } }
	public static IEnumerable<string> Popups { get { popups.RemoveAll(p => p.root == null); return popups.ConvertAll(p => p.name); } }

	/// <summary> While true and not locked, the Escape key goes to the top popup, else to the scene. </summary>
	public static bool EnableAndroidEscapeEvent
	{
		get { return escapeEvent; }
		set
		{
			escapeEvent = value;
			if( value && escapeListener == null )
				escapeListener = new GameObject("EscapeListener").AddComponent<EscapeListener>();
		}
	}

	//-----------------------------------------------------
	static GameObject Root(string _name)
	{
		GameObject root;
		if( !roots.TryGetValue(_name, out root) || root == null )
		{
			Application.LoadLevelAdditive(_name);
			root = roots[_name] = GameObject.Find(_name);
		}
		return root;
	}

	//-----------------------------------------------------
	public static void ChangeTo(string _name, params object[] _args)
	{
		if( current != null )
		{
			current.GetComponent<IGameScene>().OnLeaveScene();
			current.SetActive(false);
		}

		current = Root(_name);
		current.SetActive(true);

		object param = null;
		if( _args != null && _args.Length > 0 )
			param = _args.Length == 1 ? _args[0] : _args;
		current.GetComponent<IGameScene>().OnEnterScene(param);
	}

	//-----------------------------------------------------
	public static void ShowPopup(string _name, object _param = null, Callback<object> _callback = null)
	{
		popups.RemoveAll(p => p.root == null);
		GameObject root = Root(_name);
		popups.Add(new Popup { name = _name, root = root, param = _param, callback = _callback });
		root.SetActive(true);
		root.GetComponent<IPopupWnd>().OnEnterPopup(_param);
	}

	//-----------------------------------------------------
	public static void ClosePopup(string _name, object _result = null)
	{
		int index = popups.FindLastIndex(p => p.name == _name);
		if( index < 0 ) return;

		Popup popup = popups[index];
		popups.RemoveAt(index);
		popup.root.GetComponent<IPopupWnd>().OnLeavePopup();
		Popup beneath = popups.FindLast(p => p.root == popup.root);
		if( beneath == null )
			popup.root.SetActive(false);
		else
			beneath.root.GetComponent<IPopupWnd>().OnEnterPopup(beneath.param);

		if( popup.callback != null )
			popup.callback(_result);
	}

	//-----------------------------------------------------
	public static void Lock(string _message)
	{
		lockMessage = _message;
		Debug.Log(_message);
	}

	public static void Unlock()
	{
		lockMessage = null;
	}

	//-----------------------------------------------------
	static void OnEscape()
	{
		if( !escapeEvent || lockMessage != null ) return;

		popups.RemoveAll(p => p.root == null);
		GameObject target = popups.Count > 0 ? popups[popups.Count - 1].root : current;
		if( target != null )
			target.SendMessage("OnEscape");
	}
}
