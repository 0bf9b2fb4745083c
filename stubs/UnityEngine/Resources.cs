// Stand-in for the Unity engine (not served by any registry): assets, saved prefs and JSON.
// Resources.Load finds the prefabs the player registers, else files under Resources/ beside the
// program (src/Resources, copied by the build). PlayerPrefs live in a JSON file named by the setting
// PLAYER_PREFS (default playerprefs.json in the working folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			if (Engine.Prefabs.TryGetValue(path, out var build))
				return new GameObject(path, build);
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".json")) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".json") };
			// A .png gives a Texture with only a name, while Unity loads the image itself.
			if (File.Exists(file + ".png")) return new Texture { name = Path.GetFileName(path) };
			return null;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Material(string name = "material") { this.name = name; }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
		/// <summary>
		/// Fixed to two names in this stub; in Unity the answer depends on the material's shader.
		/// </summary>
		public bool HasProperty(string property) => property == "_Color" || property == "_MainTex";
	}

	public class Renderer : Component
	{
		Material instance;
		public Material sharedMaterial { get; set; }

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (instance == null || instance != sharedMaterial) sharedMaterial = instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
				return instance;
			}
			set => sharedMaterial = instance = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class Camera : Behaviour { }

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Empty here, while Unity's ParticleSystem starts and stops emitting.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		public void Play(string stateName) { }
	}

	/// <summary>Public fields only, as Unity's JsonUtility.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver
			{
				Modifiers = { info => { if (info.Kind == JsonTypeInfoKind.Object) RemoveProperties(info); } }
			}
		};

		static void RemoveProperties(JsonTypeInfo info)
		{
			for (int i = info.Properties.Count - 1; i >= 0; i--)
				if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
		}

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> data;

		static string FilePath => Environment.GetEnvironmentVariable("PLAYER_PREFS") is string p && p != "" ? p : "playerprefs.json";

		static Dictionary<string, string> Data =>
			data ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
		/// <summary>
		/// Every set rewrites the file at once in this stub, while Unity holds changes until Save
		/// or quit.
		/// </summary>
		public static void SetString(string key, string value) { Data[key] = value; Save(); }
		public static void SetInt(string key, int value) => SetString(key, value.ToString());
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
	}
}
