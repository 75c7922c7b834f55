/*
 * Does the engine's part of loading a scene: builds in code what the scene and the prefab assets
 * would hold, with blank placeholders for the art, and registers the prefabs and assets under the
 * paths that the scripts load.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	//-------------------------------------------------------------------------
	//  Public Methods
	//-------------------------------------------------------------------------

	// Builds the prefabs and the scene, then names it as the loaded level.
	public static void Load(string scene, string levelToLoad)
	{
		if (scene == "LevelEditor")
		{
			LevelEditor(levelToLoad);
		}
		else
		{
			Game();
		}
		Prefabs();
		Application.loadedLevelName = scene;
	}

	public static void Game()
	{
		new GameObject("Main").AddComponent<Main>();

		GameObject network = new GameObject("NetworkManager");
		network.AddComponent<NetworkView>();
		network.AddComponent<NetworkManager>();

		// Each sound sits on a child named after its field.
		SoundManager sounds = new GameObject("SoundManager").AddComponent<SoundManager>();
		foreach (FieldInfo field in typeof(SoundManager).GetFields())
		{
			field.SetValue(sounds, Child(sounds.gameObject, field.Name).AddComponent<AudioSource>());
		}

		HUD hud = new GameObject("HUD").AddComponent<HUD>();
		hud.transform.position = new Vector3(Const.sizeMap.x / 2 - 0.5f, 1, Const.sizeMap.y / 2 - 0.5f);
		GameObject gauge = Child(hud.gameObject, "TimeGauge");
		gauge.AddComponent<MeshFilter>().mesh = Quad();
		gauge.AddComponent<MeshRenderer>();
		hud._timeGauge = gauge.AddComponent<TimeGauge>();
		hud._winLevel = Text(hud.gameObject, "WinLevel");
		hud._nextLevel = Text(hud.gameObject, "NextLevel");
		Child(hud.gameObject, "StartButton").SetActive(false);

		MainCamera();
	}

	public static void LevelEditor(string levelToLoad)
	{
		MainCamera();
		new GameObject("EditorManager").AddComponent<EditorManager>().levelToLoad = levelToLoad;
	}

	//-------------------------------------------------------------------------
	//  Prefabs
	//-------------------------------------------------------------------------

	static void Prefabs()
	{
		GameObject go = new GameObject("Player");
		go.tag = "Player";
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<NetworkStateComponent>();
		Player player = go.AddComponent<Player>();
		player.speed = 2000f;
		player.Sprites = Sprites(4);
		player.PlayerInput = new PlayerInput();
		Resources.Register("Prefabs/Player/Player", go);

		go = new GameObject("Spawner");
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<PlayerSpawner>();
		Resources.Register("Prefabs/Spawner", go);

		go = new GameObject("Goal");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<PlayerGoal>().Sprites = Sprites(4);
		Resources.Register("Prefabs/Goal", go);

		go = new GameObject("Enemy");
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<Enemy>();
		Child(go, "Path");
		Resources.Register("Prefabs/Enemy/Enemy", go);

		go = new GameObject("Laser");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<Laser>().Sprites = Sprites(8);
		Resources.Register("Prefabs/Laser", go);

		go = new GameObject("Player");
		go.AddComponent<MeshRenderer>();
		Resources.Register("Prefabs/Menus/Player", go);

		Resources.Register("Textures/Tile", new Texture());
		Resources.Register("Textures/TileAlt", new Texture());
		Resources.Register("Textures/Background", new Texture());
		Resources.Register("Materials/MatPlayer", new Material());
	}

	//-------------------------------------------------------------------------
	//  Private Methods
	//-------------------------------------------------------------------------

	static void MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraManager>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static TextMesh Text(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<TextMesh>();
	}

	// A flat square of side 1, its corners in the order the time gauge reads them.
	static Mesh Quad()
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] {
			new Vector3(-0.5f, 0, -0.5f),
			new Vector3(-0.5f, 0, 0.5f),
			new Vector3(0.5f, 0, 0.5f),
			new Vector3(0.5f, 0, -0.5f)
		};
		return mesh;
	}

	static Sprite[] Sprites(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			sprites[i] = new Sprite();
		}
		return sprites;
	}
}
