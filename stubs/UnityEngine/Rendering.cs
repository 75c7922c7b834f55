/*
 * Stand-in for the Unity engine: what would be on screen or heard. Nothing is drawn; renderers,
 * materials, meshes and the camera hold their values for the scripts. What a player would read or
 * hear is printed as a line: a GUILayout label when it differs from the last one printed, a text
 * mesh's "<object name>: <text>" when its text changes, and "Play <object name>" or
 * "Stop <object name>" for an audio source.
 */
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		internal Renderer owner;

		public Color color = Color.white;
		public Texture mainTexture;

		public Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;

		// There is no lighting here, so there are no normals to compute.
		public void RecalculateNormals()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		Material _material;

		public bool enabled = true;

		// The renderer's own material: a shared one is copied the first time it is asked for.
		public Material material
		{
			get
			{
				if (_material == null || _material.owner != this)
				{
					_material = _material == null ? new Material() : new Material(_material);
					_material.owner = this;
				}
				return _material;
			}
			set { _material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Camera : Component
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get { return FindObjectOfType(typeof(Camera)) as Camera; }
		}
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public class TextMesh : Component
	{
		string _text;

		public string text
		{
			get { return _text; }
			set
			{
				if (value != _text)
				{
					Console.WriteLine(name + ": " + value);
				}
				_text = value;
			}
		}
	}

	public class AudioSource : Component
	{
		public void Play()
		{
			Console.WriteLine("Play " + name);
		}

		public void Stop()
		{
			Console.WriteLine("Stop " + name);
		}
	}

	public static class GUILayout
	{
		internal static string lastLabel;

		public static void Label(string text)
		{
			if (text != lastLabel)
			{
				lastLabel = text;
				Console.WriteLine(text);
			}
		}
	}
}
