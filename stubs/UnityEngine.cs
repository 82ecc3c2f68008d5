// Stand-in for the Unity engine: only the members that the scripts call, each doing its plain work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		// No scenes here: the objects kept across scene loads are listed.
		public static readonly List<Object> keptAcrossSceneLoads = new();

		public static void DontDestroyOnLoad(Object target) => keptAcrossSceneLoads.Add(target);

		public static implicit operator bool(Object exists) => exists != null;
	}

	public class MonoBehaviour : Object
	{
		public static void print(object message) => Debug.Log(message);

		public void StartCoroutine(IEnumerator routine)
		{
			// Runs the routine to its end at once and ignores what it yields, unlike Unity, which
			// resumes it on later frames.
			while (routine.MoveNext())
			{
			}
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class WWW
	{
		static readonly HttpClient client = new();
		public string text = "", error = "";
		public Texture2D texture;

		public WWW(string url)
		{
			try
			{
				var body = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
				text = Encoding.UTF8.GetString(body);
				// Any fetched body gives an empty texture here, whereas Unity decodes the image.
				texture = new Texture2D();
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public static class PlayerPrefs
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		static readonly Dictionary<string, string> prefs = File.Exists(path)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
			: new();

		public static string GetString(string key, string defaultValue = "") => prefs.GetValueOrDefault(key, defaultValue);

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
			File.WriteAllText(path, JsonSerializer.Serialize(prefs));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		// No browser here: writes the URL.
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}
}
