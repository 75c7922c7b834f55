/*
 * Builds and tears down a level under one root object. LoadLevel creates the root and adds a floor
 * quad sized from Const.sizeMap. It then reads the level's XML resource, making a unit tile for
 * each Tile entry and a spawner, goal, enemy or laser prefab for each LevelElements entry. Every
 * piece is parented to the root, so UnloadLevel removes the whole level by destroying it. Wall
 * textures and materials are loaded once in the constructor and shared by all tiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LevelManager
{
	//-------------------------------------------------------------------------
	//  Attributes
	//-------------------------------------------------------------------------

	private const string kFloor = "floor";
	
	private Texture _bgTex;
	private Texture _wallTex;
	private Texture _wallAltTex;
	private Material _wallMat;
	private Material _wallAltMat;
	
	GameObject _lvlGo = null;
	
	//-------------------------------------------------------------------------
	//  Constructors
	//-------------------------------------------------------------------------

	public LevelManager()
	{
		_wallTex = (Resources.Load("Textures/Tile") as Texture);
		_wallAltTex = (Resources.Load("Textures/TileAlt") as Texture);
		_bgTex = (Resources.Load("Textures/Background") as Texture);
		_wallMat = (Resources.Load("Materials/MatPlayer") as Material);
		// The alternate wall material is a copy of the loaded one, so the two can hold different
		// textures.
		_wallAltMat = new Material(_wallMat);
	
		_wallMat.mainTexture = _wallTex;
		_wallAltMat.mainTexture = _wallAltTex;
	}

	//-------------------------------------------------------------------------
	//  Public Methods
	//-------------------------------------------------------------------------
	
	public void						LoadLevel(string nameLevel)
	{
		// The root must exist before CreateFloor and DeserializeLevel, which parent their objects
		// to it.
		_lvlGo = new GameObject("Level");
	
		CreateFloor();
		DeserializeLevel(nameLevel);
	}
	
	public void						UnloadLevel()
	{
		UnityEngine.Object.Destroy(_lvlGo);
	}
	
	//-------------------------------------------------------------------------
	//-------------------------------------------------------------------------
	// Private
	//-------------------------------------------------------------------------
	//-------------------------------------------------------------------------

	Mesh 							CreateMesh (string type, float width, float height)
	{  
		// Builds a flat quad in the XZ plane centred on the origin, width along X and height along
		// Z; both triangles wind clockwise seen from above, so the face points up.
		Mesh m = new Mesh();  
		m.name = type;  
		
		m.vertices = new Vector3[] {
			new Vector3(-width/2, 0, -height/2),
			new Vector3(width/2, 0, -height/2),
			new Vector3(width/2, 0, height/2),
			new Vector3(-width/2, 0, height/2)
		};    
		m.uv = new Vector2[] {
			new Vector2 (0, 0),
			new Vector2 (0, 1),
			new Vector2(1, 1),
			new Vector2 (1, 0)
		};  
		m.triangles = new int[] {0, 2, 1, 0, 3, 2};  
		m.RecalculateNormals();  
		
		return m; 
	}
		
	GameObject						CreateFloor()
	{
		GameObject floor = new GameObject(kFloor);	

		MeshFilter meshFilter = (MeshFilter)floor.AddComponent(typeof(MeshFilter));
		meshFilter.mesh = CreateMesh(kFloor, Const.sizeMap.x, Const.sizeMap.y);

		MeshRenderer meshRenderer = floor.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		meshRenderer.material.mainTexture = _bgTex;

		// Offsets the floor so it spans -0.5 to size-0.5, matching unit tiles centred on integer
		// coordinates; with sizeMap.x of 20 the centre is 9.5. The -0.5 height lines it up with
		// the bottom of the tiles' unit colliders.
		floor.transform.position = new Vector3(Const.sizeMap.x/2f - 0.5f, -0.5f, Const.sizeMap.y/2f - 0.5f);
		floor.transform.parent = _lvlGo.transform;

		return floor;
	}

	GameObject						CreateTile(string type)
	{
		GameObject tile = new GameObject(type);

		MeshFilter meshFilter = tile.AddComponent(typeof(MeshFilter)) as MeshFilter;
		meshFilter.mesh = CreateMesh(type, 1f, 1f);

		MeshRenderer meshRenderer = tile.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		
		// The collider is a unit cube centred on the tile, while the visible quad lies at its
		// middle height.
		BoxCollider boxCollider = tile.AddComponent(typeof(BoxCollider)) as BoxCollider;
		boxCollider.size = new Vector3(1f, 1f, 1f);

		switch(type) 
		{
			case Const.kXmlTagWall :
				meshRenderer.material = _wallMat;
				// Integer Random.Range excludes the maximum, so about one wall in seven uses the
				// alternate texture; other tile types keep the renderer's default material.
				if (UnityEngine.Random.Range(0,7) == 0)
				{
					meshRenderer.material = _wallAltMat;
				}
				break;
		}
		
		return tile;
	}
	
	void 								DeserializeLevel(string name)
	{
		// An empty name leaves the level with only the floor.
		if(name == string.Empty)
		{
			return;
		}
		
		TextAsset txt = (TextAsset)Resources.Load ("XML/" + name);
		XMLInStream xmlLevel = new XMLInStream(txt.text);
		

		// type and pos are shared by both list callbacks and overwritten for each entry.
		string type = string.Empty;
		Vector3 pos;
		int playerId = 0;

		GameObject newTile = null;

		// Setup tiles
		xmlLevel.List("Tile", delegate(XMLInStream stream2)
    	{
			stream2.Content("Type", 	out type);
			stream2.Content("pos", 	out pos);

			newTile = CreateTile(type);
			newTile.transform.parent = _lvlGo.transform;
			// The height from the file is dropped, so tiles always sit at y 0.
			newTile.transform.position = new Vector3(pos.x, 0f, pos.z);
		});

		GameObject element = null;
		xmlLevel.Start("LevelElements");
		xmlLevel.List("Elem", delegate(XMLInStream stream2)
		{
			stream2.Content("type", out type);
			stream2.Content("pos", 	out pos);
			stream2.Content("idPlayer", 	out playerId);

			int trueType = -1;
			// When parsing fails TryParse sets trueType to 0, not -1; values with no matching case
			// create nothing.
			Int32.TryParse(type, out trueType);

			switch((Const.TYPE_LEVEL_ELEMENT)trueType)
			{
			case Const.TYPE_LEVEL_ELEMENT.SPAWNER :

				element = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Spawner")) as GameObject;
				element.transform.position = new Vector3(pos.x, 0.5f, pos.z);
				element.transform.parent = _lvlGo.transform;
				element.GetComponent<PlayerSpawner>().IdPlayer = playerId;
				break;

			case Const.TYPE_LEVEL_ELEMENT.GOAL :

				element = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Goal")) as GameObject;
				element.transform.position = new Vector3(pos.x, 0.5f, pos.z);
				element.transform.parent = _lvlGo.transform;
				element.GetComponent<PlayerGoal>().IdPlayer = playerId;
				break;

			case Const.TYPE_LEVEL_ELEMENT.ENEMY :

				element = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Enemy/Enemy")) as GameObject;
				element.transform.position = new Vector3(pos.x, 0.5f, pos.z);
				element.transform.parent = _lvlGo.transform;
				element.GetComponent<Enemy>().IdPlayer = playerId;
				// Enemy and Laser read their extra settings from the same element stream.
				element.GetComponent<Enemy>().Deserialize(stream2);
				break;

			case Const.TYPE_LEVEL_ELEMENT.LASER :

				element = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Laser")) as GameObject;
				element.transform.position = new Vector3(pos.x, 0.5f, pos.z);
				element.transform.parent = _lvlGo.transform;
				element.GetComponent<Laser>().IdPlayer = playerId;
				element.GetComponent<Laser>().Deserialize(stream2);
				break;
			}
		});
    }
}
