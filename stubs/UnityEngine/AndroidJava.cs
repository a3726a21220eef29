// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject) as a device stand-in: an intent records
// setAction/putExtra/setType; the activity's startActivity logs the intent it was given and keeps it in
// AndroidJavaObject.lastStartedIntent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass : IDisposable
	{
		private readonly string mClassName;

		public AndroidJavaClass(string className) { mClassName = className; }

		/// <summary>Off the device there is no Java reference to release.</summary>
		public void Dispose() { }

		public T GetStatic<T>(string fieldName)
		{
			object value = (mClassName + "." + fieldName) switch
			{
				"android.content.Intent.ACTION_SEND" => "android.intent.action.SEND",
				"android.content.Intent.EXTRA_TEXT" => "android.intent.extra.TEXT",
				"android.content.Intent.EXTRA_SUBJECT" => "android.intent.extra.SUBJECT",
				"com.unity3d.player.UnityPlayer.currentActivity" => new AndroidJavaObject("android.app.Activity"),
				_ => throw new MissingFieldException(mClassName, fieldName),
			};
			return (T)value;
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>The intent the last startActivity was given.</summary>
		public static AndroidJavaObject lastStartedIntent;

		public readonly string className;
		public string action;
		public string type;
		public readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public AndroidJavaObject(string className) { this.className = className; }

		/// <summary>The intent's setters answer the intent itself, as Java does.</summary>
		public T Call<T>(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "setAction": action = (string)args[0]; break;
				case "putExtra": extras[(string)args[0]] = args[1]; break;
				case "setType": type = (string)args[0]; break;
				case "startActivity":
					lastStartedIntent = (AndroidJavaObject)args[0];
					Debug.Log("startActivity: action " + lastStartedIntent.action + ", type " + lastStartedIntent.type + ", extras " + string.Join(", ", lastStartedIntent.extras));
					break;
			}
			return this is T self ? self : default(T);
		}

		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

		/// <summary>Off the device there is no Java reference to release.</summary>
		public void Dispose() { }
	}
}
