/*
 * Stand-in for the Unity engine: the application, its resources, time and input. Resources.Load
 * answers an asset that the host registered under the path, else the text of
 * Assets/Resources/<path>.xml, else null. Time runs 0.02 s a frame; the keys held are those of the
 * last line of input (see Engine.Input).
 */
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer,
		WindowsPlayer,
		LinuxPlayer
	}

	public enum PrimitiveType
	{
		Sphere,
		Cube
	}

	public enum KeyCode
	{
		Return,
		KeypadEnter,
		LeftArrow,
		RightArrow,
		UpArrow,
		DownArrow,
		D,
		Q,
		S,
		Z
	}

	public static class Application
	{
		// Set by the host when it builds a scene.
		public static string loadedLevelName;

		public static string dataPath { get { return Directory.GetCurrentDirectory() + "/Assets"; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		static Dictionary<string, Object> _assets = new Dictionary<string, Object>();

		// For the host: a game object registered here becomes a prefab template.
		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				Engine.MakeTemplate(go);
			}
			_assets[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			if (_assets.TryGetValue(path, out asset))
			{
				return asset;
			}
			string file = Application.dataPath + "/Resources/" + path + ".xml";
			if (!File.Exists(file))
			{
				return null;
			}
			TextAsset text = new TextAsset();
			text.name = Path.GetFileName(path);
			text.text = File.ReadAllText(file);
			return text;
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedTime { get { return Engine.frameCount * 0.02f; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key)
		{
			return Engine.held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.held.Contains(key) && !Engine.heldBefore.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !Engine.held.Contains(key) && Engine.heldBefore.Contains(key);
		}
	}
}
