/*
 * Goal for a player. When an object tagged Player touches it, and either its index matches or
 * PlayerSpecificGoal is off, the goal removes itself, marks that player arrived and plays the goal
 * sound.
 */
using UnityEngine;

public class PlayerGoal : LevelElement {
	public Sprite[] Sprites;


	private void Awake()
	{
		_type = Const.TYPE_LEVEL_ELEMENT.GOAL;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


		// The sprite is picked by owner id on every frame.
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = Sprites[IdPlayer];
	}


	public override XMLOutStream Serialize(XMLOutStream stream)
	{
		return stream;
	}

	public override void Deserialize (XMLInStream stream)
	{
	
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			if( Const.PlayerSpecificGoal == false || collision.gameObject.GetComponent<Player>().playerIndex == IdPlayer)
			{ 
				Destroy(gameObject);  
				collision.gameObject.GetComponent<Player>().IsArrived= true;

				Main.Instance().SoundMgr.Goal.Play();
			}
		}
	}
}
