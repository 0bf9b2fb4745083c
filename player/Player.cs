// The start: stands in for the Unity player and does its part only. It makes a fresh world, registers
// the scenes and prefabs (World), loads the Logo scene, runs frames and turns commands into touches,
// keys and device events, then prints the screen. Tests drive the game through this class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace GamePlayer
{
	public sealed class Player
	{
		const float Frame = 0.05f;

		public bool Quitted => Engine.Quitted;

		public Player()
		{
			Engine.Reset();
			DataContainer<Data.Root>.Reload();
			World.Register();
			Application.LoadLevel("Logo");
			Run(3f);
		}

		public void Run(float seconds)
		{
			for (float t = 0; t < seconds && !Engine.Quitted; t += Frame) Engine.Step(Frame);
		}

		/// <summary>Runs one command, then three seconds of game time (or the seconds of `wait`), and returns the screen.</summary>
		public string Do(string command)
		{
			var words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string arg = words.Length > 1 ? words[1] : "";
			float seconds = 3f;
			string error = null;
			switch (words[0])
			{
				case "touch": error = Tap("touch"); break;
				case "tap": error = Tap(arg); break;
				case "joy": error = Joy(arg); break;
				case "swipe": error = Swipe(arg); break;
				case "tab": error = Tab(arg); break;
				case "pick": error = int.TryParse(arg, out int n) ? Pick(n) : "pick takes a number"; break;
				case "escape": Input.PressKey(KeyCode.Escape); break;
				case "push": ControlCenter.Push(arg); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "wait": seconds = float.Parse(arg, CultureInfo.InvariantCulture); break;
				case "quit": Application.Quit(); break;
				default: error = "commands: touch, tap NAME, joy DIR, swipe DIR, tab NAME, pick N, escape, push ITEM, pause, resume, wait SECONDS, quit"; break;
			}
			Run(seconds);
			if (Engine.Quitted) return "bye";
			return (error == null ? "" : "! " + error + "\n") + Screen();
		}

		static GameObject Top()
		{
			string name = Scene.Popups.LastOrDefault() ?? Scene.Current;
			return name == null ? null : GameObject.Find(name);
		}

		static bool Touchable(GameObject go)
		{
			var colliders = go.GetComponentsInChildren<Collider>();
			return colliders.Length == 0 || colliders.Any(c => c.enabled);
		}

		static string Tap(string name)
		{
			var button = Top()?.GetComponentsInChildren<tk2dUIItem>().FirstOrDefault(b => b.name == name && Touchable(b.gameObject));
			if (button == null) return "no button " + name;
			button.SimulateClick();
			return null;
		}

		static string Joy(string direction)
		{
			if (Scene.Popups.Any()) return "a popup is open";
			var button = Top()?.GetComponentsInChildren<tk2dUIItem>().FirstOrDefault(b => b.name == direction && b.transform.parent.name == "joystick");
			if (button == null) return "no joystick button " + direction;
			button.SimulateClick();
			return null;
		}

		static string Swipe(string direction)
		{
			int d = Array.IndexOf(new[] { "up", "right", "down", "left" }, direction);
			if (d < 0) return "swipe up|right|down|left";
			if (Scene.Popups.Any()) return "a popup is open";
			var pad = Top();
			Input.mousePosition = new Vector3(200, 200, 0);
			pad.SendMessage("OnTouchPadDown");
			Input.mousePosition += new Vector3(d == 1 ? 100 : d == 3 ? -100 : 0, d == 0 ? 100 : d == 2 ? -100 : 0, 0);
			pad.SendMessage("OnTouchPadRelease");
			return null;
		}

		static string Tab(string name)
		{
			var top = Top();
			var toggle = top?.GetComponentsInChildren<tk2dUIToggleButton>().FirstOrDefault(t => t.name == name);
			if (toggle == null) return "no tab " + name;
			top.SendMessage("OnToggleTap", toggle);
			return null;
		}

		static string Pick(int n)
		{
			var items = Items(Top());
			if (n < 1 || n > items.Count) return "no item " + n;
			if (!Touchable(items[n - 1].gameObject)) return "item " + n + " is locked";
			items[n - 1].SendMessage("Select");
			return null;
		}

		/// <summary>The pooled items shown on a screen (not the board's tiles and block), in order.</summary>
		static List<BMRecycler> Items(GameObject root)
		{
			var items = new List<BMRecycler>();
			if (root != null) Walk(root, root, new StringBuilder(), items);
			return items;
		}

		static void Walk(GameObject root, GameObject go, StringBuilder line, List<BMRecycler> items)
		{
			if (!go.activeInHierarchy) return;
			var item = go.GetComponent<BMRecycler>();
			if (item != null && go != root)
			{
				if (!(item is Tile || item is Cube)) items.Add(item);
				return;
			}
			var text = go.GetComponent<tk2dTextMesh>();
			if (text != null && Visible(go, text.color) && !string.IsNullOrEmpty(text.text))
				line.Append(' ').Append(go.name).Append("=\"").Append(text.text.Replace("\n", " ")).Append('"');
			var sprite = go.GetComponent<tk2dBaseSprite>();
			if (sprite != null && Visible(go, sprite.color))
				line.Append(' ').Append(go.name).Append(string.IsNullOrEmpty(sprite.spriteName) ? "" : "[" + sprite.spriteName + "]");
			if (go != root && go.GetComponents<Component>().Length == 1 && go.transform.childCount == 0)
				line.Append(' ').Append(go.name);
			foreach (var child in Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild).ToArray())
				Walk(root, child.gameObject, line, items);
		}

		static bool Visible(GameObject go, Color color) => color.a > 0.01f && go.transform.localScale != Vector3.zero;

		static void Describe(StringBuilder sb, string title, GameObject root)
		{
			var line = new StringBuilder();
			var items = new List<BMRecycler>();
			Walk(root, root, line, items);
			sb.Append(title).Append(':').Append(line).AppendLine();
			for (int i = 0; i < items.Count; i++)
			{
				var itemLine = new StringBuilder();
				Walk(items[i].gameObject, items[i].gameObject, itemLine, new List<BMRecycler>());
				sb.Append("  ").Append(i + 1).Append(' ').Append(items[i].GetType().Name).Append(':').Append(itemLine).AppendLine();
			}
			var buttons = root.GetComponentsInChildren<tk2dUIItem>().Where(b => Touchable(b.gameObject));
			if (buttons.Any()) sb.Append("  buttons: ").AppendJoin(' ', buttons.Select(b => b.name).Distinct()).AppendLine();
		}

		public string Screen()
		{
			var sb = new StringBuilder();
			sb.Append("== ").Append(Scene.Current ?? "Logo");
			foreach (var popup in Scene.Popups) sb.Append(" > ").Append(popup);
			sb.AppendLine();
			sb.Append("music: ").Append(BMSoundHelper.CurrentBGM ?? "off");
			if (PriveLio.Context.AdManager != null) sb.Append(" | ads: ").Append(PriveLio.Context.AdManager.Running ? "on" : "off");
			foreach (var alarm in Alarm.Scheduled) sb.Append(" | reminder: ").Append(alarm.Value.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
			sb.AppendLine();
			var scene = Scene.Current == null ? null : GameObject.Find(Scene.Current);
			if (scene != null)
			{
				Describe(sb, Scene.Current, scene);
				if (scene.GetComponent<PlaySceneHandler>() != null) Board(sb, scene);
			}
			foreach (var popup in Scene.Popups) Describe(sb, popup, GameObject.Find(popup));
			foreach (var banner in GameObject.Find("Main")?.GetComponentsInChildren<QuestBanner>() ?? new QuestBanner[0])
				Describe(sb, "banner", banner.gameObject);
			return sb.ToString().TrimEnd();
		}

		static void Board(StringBuilder sb, GameObject scene)
		{
			var grid = new char[Utility.tileMapMaxSize.y, Utility.tileMapMaxSize.x];
			foreach (var tile in scene.GetComponentsInChildren<Tile>())
				grid[tile.point.y, tile.point.x] = tile.state == TILE_STATE.NONE ? '.' : " #SGoxhwTt>%"[(int)tile.type];
			var cube = scene.GetComponentInChildren<Cube>();
			if (cube?.point != null)
			{
				foreach (var p in cube.point)
					if (p.x >= 0 && p.y >= 0 && p.x < Utility.tileMapMaxSize.x && p.y < Utility.tileMapMaxSize.y) grid[p.y, p.x] = 'B';
				var texture = cube.GetComponentInChildren<MeshRenderer>().sharedMaterial?.mainTexture;
				sb.Append("block: ").Append(cube.type).Append(cube.direction == CUBE_DIRECTION.NONE ? " standing" : " lying").Append(" at ")
					.AppendJoin(' ', cube.point.Select(p => p.ToString())).Append(", skin ").Append(texture?.name).AppendLine();
			}
			for (int y = Utility.tileMapMaxSize.y - 1; y >= 0; y--)
				sb.Append("  |").Append(new string(Enumerable.Range(0, Utility.tileMapMaxSize.x).Select(x => grid[y, x] == '\0' ? ' ' : grid[y, x]).ToArray())).AppendLine("|");
		}
	}
}
