// Stand-in for Unity's platform services: Debug (standard output), PlayerPrefs (a file under
// persistentDataPath), Application, Screen, Camera, Resources (files in a Resources folder beside the
// program, prefabs the host registers), assets, JsonUtility (Newtonsoft), WWW (file:// and http(s)://),
// AudioSource, Canvas, GUILayout and the attributes the code names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath, written at every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> mPrefs;
		static string mFile;

		static Dictionary<string, object> Prefs
		{
			get
			{
				string strFile = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (mPrefs == null || mFile != strFile)
				{
					mFile = strFile;
					mPrefs = File.Exists(strFile) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(strFile)) : new Dictionary<string, object>();
				}
				return mPrefs;
			}
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(mFile, JsonConvert.SerializeObject(mPrefs));
		}

		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is long l ? (int)l : Prefs.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, (long)value); }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteAll() { Prefs.Clear(); if (File.Exists(mFile)) File.Delete(mFile); }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	/// <summary>Settings: UNITY_PERSISTENT_DATA_PATH (the data folder), UNITY_OFFLINE=1 (no network);
	/// the language follows the current culture (LANG).</summary>
	public static class Application
	{
		/// <summary>
		/// Always Linux here, while Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// Fixed to true, whereas Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		public static string persistentDataPath
		{
			get
			{
				return Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") is string s && s.Length > 0 ? s
					: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sudoku");
			}
		}

		public static NetworkReachability internetReachability
		{
			get { return Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				if (culture.TwoLetterISOLanguageName == "iv") return SystemLanguage.English;
				if (culture.TwoLetterISOLanguageName == "zh")
					return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				while (!culture.IsNeutralCulture && culture.Parent != CultureInfo.InvariantCulture) culture = culture.Parent;
				return Enum.TryParse(culture.EnglishName, out SystemLanguage lang) ? lang : SystemLanguage.Unknown;
			}
		}

		/// <summary>
		/// Only logs the address, where Unity would hand it to the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1136;
		public static int height { get; private set; } = 640;
		/// <summary>
		/// The fullscreen flag is ignored and the new size applies at once; before any call the
		/// screen is 1136 by 640.
		/// </summary>
		public static void SetResolution(int iWidth, int iHeight, bool bFullscreen) { width = iWidth; height = iHeight; }
	}

	/// <summary>An orthographic camera over the screen: world (0,0) is the centre, one unit is half the height.</summary>
	public class Camera : Behaviour
	{
		public float aspect { get { return Screen.width * 1f / Screen.height; } }

		/// <summary>
		/// The camera's own transform and size play no part in either mapping, unlike Unity, where
		/// the result depends on the camera's position and orthographic size.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			return new Vector3((p.x / aspect + 1f) * Screen.width / 2f, (p.y + 1f) * Screen.height / 2f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return new Vector3((p.x * 2f / Screen.width - 1f) * aspect, p.y * 2f / Screen.height - 1f, p.z);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { bytes = new UTF8Encoding(false).GetBytes(text); }
		public byte[] bytes { get; internal set; }
		public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	/// <summary>Loads files under the Resources folder beside the program: .bytes/.txt/.json as TextAsset,
	/// .png as Sprite, .wav as AudioClip; prefabs come from Register. An asset's name is its path.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> mAssets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { mAssets[path] = asset; }

		public static Object Load(string path)
		{
			if (mAssets.TryGetValue(path, out Object asset)) return asset;
			foreach (string strFile in new[] { ".bytes", ".txt", ".json", ".png", ".wav" })
			{
				string strPath = Path.Combine(AppContext.BaseDirectory, "Resources", path + strFile);
				if (!File.Exists(strPath)) continue;
				// Images and sounds come back as empty Sprite and AudioClip objects; only text
				// assets carry the file's bytes.
				asset = strFile == ".png" ? new Sprite() : strFile == ".wav" ? (Object)new AudioClip() : new TextAsset { bytes = File.ReadAllBytes(strPath) };
				asset.name = path;
				return mAssets[path] = asset;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class JsonUtility
	{
		/// <summary>
		/// Newtonsoft also fills public properties and matches names without regard to case, which
		/// Unity's JsonUtility does not.
		/// </summary>
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
	}

	/// <summary>Fetches file:// at once and http(s):// in the background.</summary>
	public class WWW
	{
		byte[] mBytes;
		Task mTask;

		public WWW(string url)
		{
			if (url.StartsWith("file://"))
				try { mBytes = File.ReadAllBytes(new Uri(url).LocalPath); }
				catch (Exception e) { error = e.Message; }
			else
				mTask = Task.Run(async () =>
				{
					try { mBytes = await new HttpClient().GetByteArrayAsync(url); }
					catch (Exception e) { error = e.Message; }
				});
		}

		public bool isDone { get { return mTask == null || mTask.IsCompleted; } }
		public string error { get; private set; }
		public byte[] bytes { get { return mBytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public class AudioSource : Behaviour
	{
		public bool mute { get; set; }
		public AudioClip clip { get; set; }
	}

	public class Canvas : Behaviour
	{
		[SerializeField] int mSortingOrder;
		public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
	}

	/// <summary>Buttons are listed each frame; the host clicks one by its label.</summary>
	public static class GUILayout
	{
		internal static string mClicked;
		public static readonly List<string> mLabels = new List<string>();

		public static void Click(string label) { mClicked = label; mLabels.Clear(); }

		public static bool Button(string text)
		{
			if (!mLabels.Contains(text)) mLabels.Add(text);
			return text == mClicked;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so adding a component here does not also add the one it requires,
		/// as Unity does.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
