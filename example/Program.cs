// The host: plays Unity's part. Starts a scene by name, runs frames, takes the player's commands from
// standard input and prints a text picture of the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Scenes.Register();
		SceneManager.LoadSceneAsync(args.Length > 0 ? args[0] : "UGUIBoot");
		EngineLoop.Run(0.1f);
		Console.WriteLine("Scene " + EngineLoop.SceneName + ". Commands: show, click NAME, type NAME TEXT, send NAME METHOD [ARGS], scroll NAME DX DY, wait SECONDS, resize W H, quit");
		string strLine;
		while ((strLine = Console.ReadLine()) != null && strLine.Trim() != "quit")
		{
			if (strLine.Trim().Length == 0) continue;
			Console.WriteLine("> " + strLine);
			Console.Write(Run(strLine));
		}
	}

	/// <summary>Carries out one command and returns what it prints besides the game's own log.</summary>
	public static string Run(string strLine)
	{
		List<string> words = Regex.Matches(strLine, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
		string strVerb = words[0];
		if (strVerb == "show") return Show();
		if (strVerb == "wait") { EngineLoop.Run(Number(words[1])); return ""; }
		if (strVerb == "resize") { Screen.SetResolution(int.Parse(words[1]), int.Parse(words[2]), false); EngineLoop.Frame(); return ""; }
		GameObject target = words.Count > 1 ? Find(words[1]) ?? (strVerb == "send" ? Find(words[1], true) : null) : null;
		if (strVerb == "click" && target == null && GUILayout.mLabels.Contains(words[1])) GUILayout.Click(words[1]);
		else if (target == null) return "No active object " + (words.Count > 1 ? words[1] : "") + "\n";
		else if (strVerb == "click") Click(target);
		else if (strVerb == "type") target.GetComponent<InputField>().text = string.Join(" ", words.Skip(2));
		else if (strVerb == "scroll") target.GetComponent<ScrollRect>().Scroll(new Vector2(Number(words[2]), Number(words[3])));
		else if (strVerb == "send") Send(target, words[2], words.Skip(3).ToList());
		else return "Unknown command " + strVerb + "\n";
		EngineLoop.Frame();
		return "";
	}

	/// <summary>What a tap does: pointer click handlers (UGUI) and the OnClick message (NGUI).</summary>
	static void Click(GameObject go)
	{
		foreach (IPointerClickHandler handler in go.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData());
		go.SendMessage("OnClick");
	}

	/// <summary>Calls a method on the object's components, as a button wired in the inspector does; a
	/// delegate argument logs its call.</summary>
	static void Send(GameObject go, string strMethod, List<string> args)
	{
		foreach (Component comp in go.GetComponents<Component>())
			foreach (MethodInfo m in comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != strMethod || ps.Count(p => !p.IsOptional && !typeof(Delegate).IsAssignableFrom(p.ParameterType)) > args.Count) continue;
				int iArg = 0;
				m.Invoke(comp, ps.Select(p => typeof(Delegate).IsAssignableFrom(p.ParameterType) ? Logger(p.ParameterType)
					: iArg < args.Count ? Convert(args[iArg++], p.ParameterType) : p.IsOptional ? p.DefaultValue : null).ToArray());
				return;
			}
		Console.WriteLine("No method " + strMethod + " on " + go.name);
	}

	static object Convert(string strArg, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, strArg);
		if (type == typeof(Vector3)) { float[] f = strArg.Split(',').Select(Number).ToArray(); return new Vector3(f[0], f[1], f[2]); }
		if (strArg.StartsWith("{")) return JsonConvert.DeserializeObject(strArg, type);
		return System.Convert.ChangeType(strArg, type, CultureInfo.InvariantCulture);
	}

	/// <summary>A number as typed, whatever the system's decimal mark.</summary>
	static float Number(string strArg) { return float.Parse(strArg, CultureInfo.InvariantCulture); }

	static Delegate Logger(Type type)
	{
		ParameterExpression[] ps = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
		Expression call = Expression.Call(typeof(Program).GetMethod(nameof(LogCall), BindingFlags.Static | BindingFlags.NonPublic), Expression.Constant(type.Name),
			Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
		return Expression.Lambda(type, call, ps).Compile();
	}

	static void LogCall(string strName, object[] args) { Console.WriteLine("callback " + strName + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")"); }

	/// <summary>An active object (bInactive: any) by name or path end; NAME#k takes the k-th; else the button around a shown text.</summary>
	public static GameObject Find(string strName, bool bInactive = false)
	{
		string[] parts = strName.Split('#');
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject go in EngineLoop.Roots()) Collect(go, all, bInactive);
		List<GameObject> found = all.Where(go => go.name == parts[0] || EngineLoop.PathOf(go).EndsWith("/" + parts[0])).ToList();
		int iIndex = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
		if (found.Count > iIndex) return found[iIndex];
		foreach (GameObject go in all)
			if (go.GetComponent<Text>()?.text == strName || go.GetComponent<UILabel>()?.text == strName)
				for (Transform t = go.transform; t != null; t = t.parent)
					if (t.GetComponent<IPointerClickHandler>() != null) return t.gameObject;
		return null;
	}

	static void Collect(GameObject go, List<GameObject> all, bool bInactive)
	{
		if (!go.activeInHierarchy && !bInactive) return;
		all.Add(go);
		for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, all, bInactive);
	}

	/// <summary>The active objects, one a line, with what they show.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder("Scene " + EngineLoop.SceneName + "\n");
		foreach (GameObject go in EngineLoop.Roots()) Show(go, 0, sb);
		if (GUILayout.mLabels.Count > 0) sb.Append("GUI buttons: " + string.Join(", ", GUILayout.mLabels.Select(l => "[" + l + "]")) + "\n");
		return sb.ToString();
	}

	static void Show(GameObject go, int iDepth, StringBuilder sb)
	{
		if (!go.activeInHierarchy) return;
		sb.Append(new string(' ', iDepth * 2) + go.name);
		foreach (Component c in go.GetComponents<Component>())
		{
			switch (c)
			{
				case Text t: sb.Append(" \"" + t.text + "\""); break;
				case UILabel l: sb.Append(" \"" + l.text + "\""); break;
				case UISprite s: if (!string.IsNullOrEmpty(s.spriteName)) sb.Append(" sprite=" + s.spriteName); break;
				case UIRoot u: sb.Append(" manualHeight=" + u.manualHeight); break;
				case Image i: if (i.sprite != null) sb.Append(" sprite=" + i.sprite.name); break;
				case InputField f: sb.Append(" input=\"" + f.text + "\""); break;
				case Button _: sb.Append(" [button]"); break;
				case ScrollRect r: sb.Append(" scroll=" + r.content.anchoredPosition); break;
			}
			if (c is Graphic g && g.color != Color.white) sb.Append(" color=" + g.color);
			if (c is UIWidget w) sb.Append(" size=" + w.width + "x" + w.height + (w.alpha < 1f ? " alpha=" + w.alpha.ToString("0.##", CultureInfo.InvariantCulture) : ""));
		}
		if (go.transform.localPosition != Vector3.zero) sb.Append(" pos=" + go.transform.localPosition);
		if (go.transform.localScale != Vector3.one) sb.Append(" scale=" + go.transform.localScale);
		sb.Append("\n");
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, iDepth + 1, sb);
	}
}
