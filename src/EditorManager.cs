/*
 * Level editor that builds a grid of tile cubes, can load a saved level from Resources on top of
 * it, and writes the level to an XML file when S is pressed. CreateDefault must run before
 * Deserialize, because loading never creates tiles: it only turns existing tiles into walls by
 * matching positions. Saving writes non-ground tiles under Tiles and every LevelElement in the
 * scene under LevelElements, and each element appends its own fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


public class EditorManager : MonoBehaviour {

	private GameObject go;
	/// <summary>
	/// Resource name under XML/ with no extension; empty means start from the default grid.
	/// </summary>
	public string levelToLoad  = string.Empty;

	private List<EditorTile> _tiles = new List<EditorTile>();


	// Use this for initialization
	void Start () {
		CreateDefault();

		if(levelToLoad != string.Empty)
		{
			Deserialize(levelToLoad);
		}
	}

	void CreateDefault()
	{
		go = new GameObject();

		for(int i = 0 ; i < Const.sizeMap.x ; i++)
		{
			for(int j = 0 ; j < Const.sizeMap.y ; j ++)
			{
				GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
				
				temp.transform.position = new Vector3(i,0,j);
				temp.transform.parent = go.transform;

				EditorTile tile = temp.AddComponent<EditorTile>();

				// Border cells become walls: on a 36 by 20 map, columns 0 and 35 and rows 0 and
				// 19.
				if(i == 0 || j == 0 || i == Const.sizeMap.x -1 || j == Const.sizeMap.y - 1)
					tile.SetType(Const.TYPE_TILE.WALL);
				else
					tile.SetType(Const.TYPE_TILE.GROUND);
				
				_tiles.Add(tile);

			}
		}
	}


	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.S))
		{
			if(levelToLoad == string.Empty)
			{
				// Pressing S with no name saves to level.xml, and each later press overwrites that
				// same file.
				levelToLoad = "level";
			}
			Serialize(levelToLoad);
		}
	}

	void Deserialize(string name)
	{
		if(name == string.Empty) return;



		// Resources.Load takes the path without the .xml extension, and it finds the file that
		// Serialize writes under Assets/Resources/XML.
		TextAsset res = Resources.Load("XML/" + name) as TextAsset;
		
		XMLInStream stream = new XMLInStream(res.text);
		
		string type = string.Empty;
		
		

		GameObject go = new GameObject();
		go.name = "Tiles";
		go.transform.position = Vector3.zero;
		

		
		// tiles
		
		Vector3 pos;



		stream.List("Tile",delegate(XMLInStream stream2) 
		                {

			stream2.Content("Type" , out type);
			stream2.Content("pos" , out pos);



			// Only wall entries change tiles. Matching uses exact position equality, so a saved
			// position off the integer grid matches no tile.
			if(type == Const.kXmlTagWall)
			{
				foreach(EditorTile item in _tiles)
				{
					if((item.transform.position == pos))
					{
					item.SetType(Const.TYPE_TILE.WALL);
					}
				}
			}

		});
		
		
		// level elements
		GameObject element = null;

		int playerId = 0;

		stream.Start("LevelElements");
		stream.List("Elem", delegate(XMLInStream stream2) 
		                    {
			stream2.Content("type" , out type);
			stream2.Content("pos" , out pos);
			stream2.Content("idPlayer" , out playerId); // car c'est l'id qui sera utilisé pour la couleur


			int val = -1;
			// The type field holds the integer enum value written by Serialize. A failed parse
			// sets val to 0, which selects SPAWNER.
			int.TryParse(type , out val);
			switch((Const.TYPE_LEVEL_ELEMENT)val)
			{
			case Const.TYPE_LEVEL_ELEMENT.SPAWNER:
				element = Instantiate(Resources.Load("Prefabs/Spawner")) as GameObject;
				// Every element is placed at height 0.5, whatever y was saved.
				element.transform.position = new Vector3(pos.x,0.5f,pos.z);
				element.transform.parent = go.transform;
				element.GetComponent<PlayerSpawner>().IdPlayer = playerId;
				break;
			case Const.TYPE_LEVEL_ELEMENT.GOAL:
				element = Instantiate(Resources.Load("Prefabs/Goal")) as GameObject;
				element.transform.position = new Vector3(pos.x,0.5f,pos.z);
				element.transform.parent = go.transform;
				element.GetComponent<PlayerGoal>().IdPlayer = playerId;
				break;
			case Const.TYPE_LEVEL_ELEMENT.ENEMY:
				element = Instantiate(Resources.Load("Prefabs/Enemy/Enemy")) as GameObject;
				element.transform.position = new Vector3(pos.x,0.5f,pos.z);
				element.transform.parent = go.transform;
				element.GetComponent<Enemy>().IdPlayer= playerId;
				// Enemy and Laser read their extra fields from the same Elem node, after the
				// shared fields.
				element.GetComponent<Enemy>().Deserialize(stream2);
				break;
			case Const.TYPE_LEVEL_ELEMENT.LASER:
				element = Instantiate(Resources.Load("Prefabs/Laser")) as GameObject;
				element.transform.position = new Vector3(pos.x,0.5f,pos.z);
				element.transform.parent = go.transform;
				element.GetComponent<Laser>().IdPlayer= playerId;
				element.GetComponent<Laser>().Deserialize(stream2);
				break;
			}
		}
		);
	}

	void Serialize(string name)
	{
		XMLOutStream stream = new XMLOutStream();
		stream.Prolog("utf-8").Start("Tiles");
		
		
		foreach(EditorTile tile in _tiles)
		{
			// Ground is the default, so only non-ground tiles are stored. The lowercase enum name
			// "wall" equals kXmlTagWall, which is what Deserialize checks for.
			if(tile.Type == Const.TYPE_TILE.GROUND)continue;
		    
			stream.Start("Tile")
				.Content(
				"Type" , tile.Type.ToString().ToLower())
					.Content("pos" ,tile.transform.position);
			stream.End();
		}
		
		stream.End()
			.Start("LevelElements");



		LevelElement[] scripts = FindObjectsOfType<LevelElement>();
		foreach(LevelElement script in scripts)
		{
			// The shared fields are written first, then the element's own Serialize appends inside
			// the same Elem before it is closed.
			stream.Start("Elem")
				.Content("idPlayer", script.IdPlayer)
				.Content("pos" , script.transform.position)
					.Content("type" , (int)(script.Type));

				
					// add info
					stream = script.Serialize(stream);
				
				
					stream.End();

		}
		
		stream.End();
		
		
		// The path is relative to the process working directory.
		using(FileStream fs = File.Create("./Assets/Resources/XML/" + name + ".xml"))
		{
			AddText(fs,stream.Serialize(true));
		}

	}

	private static void AddText(FileStream fs, string value)
	{
		// The true flag only affects GetPreamble; GetBytes writes no byte order mark.
		byte[] info = new System.Text.UTF8Encoding(true).GetBytes(value);
		
		fs.Write(info,0,info.Length);
	}
}
