/*
 * Test helper: runs the example's scenes in this process through the stand-in's frames, or the
 * example as a child process, and captures what they print. Tests run one at a time: the engine,
 * the game's statics and port 41119 are shared.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	static StringWriter _output = new StringWriter();

	public static string Output { get { return _output.ToString(); } }

	// A fresh folder holding copies of config.xml and Assets/, as the repository root does.
	public static string Folder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		string from = AppContext.BaseDirectory;
		foreach (string file in Directory.GetFiles(Path.Combine(from, "Assets"), "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(folder, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		File.Copy(Path.Combine(from, "config.xml"), Path.Combine(folder, "config.xml"));
		return folder;
	}

	// Empties the engine and closes its network; the menu manager is made anew with the next scene.
	public static void Reset(string folder = null)
	{
		Engine.Reset();
		typeof(MenuManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Directory.SetCurrentDirectory(folder ?? AppContext.BaseDirectory);
		_output = new StringWriter();
		Console.SetOut(_output);
	}

	public static void Scene(string scene, string level = "", string folder = null)
	{
		Reset(folder);
		Scenes.Load(scene, level);
		Frames(3);
	}

	public static void Frames(int count, string line = null)
	{
		if (line != null)
			Engine.Input(line);
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	// Runs frames, at most 50 a second, until the condition holds; false when it never did.
	public static bool Until(Func<bool> condition, int frames = 1000)
	{
		for (int i = 0; i < frames && !condition(); i++)
		{
			Engine.Frame();
			Thread.Sleep(20);
		}
		return condition();
	}

	// From the lobby into the first level.
	public static void Launch()
	{
		Frames(1, "Return");
		Frames(3, "");
	}

	public static T Find<T>(Func<T, bool> match) where T : UnityEngine.Object
	{
		return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), new Predicate<T>(match));
	}

	// The example as a child process in the given folder, its lines kept in output, once it printed ready.
	public static Process Start(string folder, StringWriter output, string scene, string ready)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + scene);
		info.WorkingDirectory = folder;
		info.RedirectStandardInput = info.RedirectStandardOutput = true;
		Process process = Process.Start(info);
		process.OutputDataReceived += (sender, e) => { lock (output) output.WriteLine(e.Data); };
		process.BeginOutputReadLine();
		process.StandardInput.AutoFlush = true;
		for (int i = 0; i < 500 && !output.ToString().Contains(ready); i++)
			Thread.Sleep(20);
		return process;
	}
}
