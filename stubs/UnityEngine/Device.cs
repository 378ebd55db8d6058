// Stand-in for Unity: the device (an Android phone, 800x480 at 240 dpi, online), PlayerPrefs in a text file,
// Resources loaded from the Resources/ folder beside the program, and Random.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		public static float dpi { get { return 240; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static partial class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

		/// <summary>Sends OnApplicationQuit, writes the prefs and ends the frame loop.</summary>
		public static void Quit()
		{
			if (Engine.quit) return;
			Engine.quit = true;
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
				if (!mb.destroyed && !mb.gameObject.prefab) Engine.Send(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			Console.WriteLine("[app] quit");
		}
	}

	/// <summary>Kept in a text file, one key=value line a key.</summary>
	public static class PlayerPrefs
	{
		static string file = "playerprefs.txt";
		static Dictionary<string, int> values;

		/// <summary>The file, set by the host; it is read on first use.</summary>
		public static string path { get { return file; } set { file = value; values = null; } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.IndexOf('=');
						int v;
						if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v)) values[line.Substring(0, eq)] = v;
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public class AsyncOperation : YieldInstruction {}

	/// <summary>Loads Resources/PATH.png as a Texture2D and Resources/PATH.wav as an AudioClip, once each.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".png")) asset = new Texture2D();
			else if (File.Exists(file + ".wav")) asset = new AudioClip();
			else return null;
			asset.name = path;
			return loaded[path] = asset;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	/// <summary>Unity's ranges: the int form excludes max, the float form includes it. Seeded, so runs repeat.</summary>
	public static class Random
	{
		static readonly System.Random source = new System.Random(1);

		public static int Range(int min, int max) { return max <= min ? min : min + source.Next(max - min); }
		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = source.NextDouble() * 2 * Math.PI, r = Math.Sqrt(source.NextDouble());
				return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
			}
		}
	}
}
