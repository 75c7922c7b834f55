/*
 * Spawn point element with no extra saved data. In the Game scene Awake hides it and disables its
 * collider, so it is visible only outside Game.
 */
using UnityEngine;

public class PlayerSpawner : LevelElement {

	private void Awake()
	{
		_type = Const.TYPE_LEVEL_ELEMENT.SPAWNER;
		if(Application.loadedLevelName == "Game")
		{ 
		renderer.enabled = false;
		collider.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public override XMLOutStream Serialize(XMLOutStream stream)
	{

		return stream;
	}

	public override void Deserialize (XMLInStream stream)
	{

	}

}
