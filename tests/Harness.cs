using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the example does, each test from a clean engine, clean prefs and an empty
/// data folder; runs the example's commands and returns what they printed.</summary>
public static class Harness
{
	public static void Start(string strScene)
	{
		EngineLoop.Reset();
		string strData = Path.Combine(Path.GetTempPath(), "sudoku-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", strData);
		Environment.SetEnvironmentVariable("UNITY_OFFLINE", null);
		Scenes.Register();
		SceneManager.LoadSceneAsync(strScene);
		EngineLoop.Run(0.1f);
	}

	public static string Run(params string[] commands)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { foreach (string strCommand in commands) output.Write(Program.Run(strCommand)); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	public static T Get<T>(string strName) where T : Component { return Program.Find(strName).GetComponent<T>(); }

	public static string Text(string strName) { return Get<UnityEngine.UI.Text>(strName).text; }
}
