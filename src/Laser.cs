/*
 * Level element that switches on and off on a cycle driven by the shared global time. While off,
 * its collider and renderer are disabled and Active is cleared; Player checks Active when a
 * trigger is entered. On and off durations, phase and scale are saved and restored through the XML
 * stream.
 */
using UnityEngine;

public class Laser : LevelElement {

	public float TimeMS = 4000;
	public float TimeMSOff = 4000;
	public float PhaseMS = 0;
	public Sprite[] Sprites;

	private float oldTime = 0;
	private float timeCountMS = 0;




	void Start()
	{
		_type = Const.TYPE_LEVEL_ELEMENT.LASER;
		renderer.enabled = true;
		timeCountMS = PhaseMS % TimeMS;

		renderer.material.color = Const.playerColors[IdPlayer];

		this.Active = true;
	}

	private bool textureSet = false;
	// Update is called once per frame
	void Update () {

		if(!textureSet)
		{
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			int offset = 0;
			// A laser wider in x than in z uses the second set of four sprites, so Sprites needs
			// eight entries, one per player for each orientation.
			if(transform.localScale.x > transform.localScale.z)
				offset = 4;
			
			spriteRenderer.sprite = Sprites[IdPlayer + offset];

			if(Main.Instance().GameMgr.GetLocalPlayerIndex() == IdPlayer)
			{ 
				renderer.enabled = false;
			}
		}

		if(TimeMS == 0 || Application.loadedLevelName == "LevelEditor")
			return;

		// The cycle length is on time plus off time, in milliseconds. Example: 4000 on, 4000 off,
		// phase 0 and global time 5 s give 5000 % 8000 = 5000, which is above 4000, so the laser
		// is off.
		float time = (Main.Instance().GameMgr.GlobalTime * 1000 + PhaseMS) % (TimeMS + TimeMSOff);
		if(time > TimeMS)
		{
			collider.enabled = false;
			renderer.enabled = false;
			Active = false;
		}
		else
		{
			collider.enabled = true;
			renderer.enabled = true;
			Active = true;
		}

		if(Main.Instance().GameMgr.GetLocalPlayerIndex() == IdPlayer)
		{
			if(!Const.ForceShowAll)
				renderer.enabled = false;
		}
	}


	public override XMLOutStream Serialize(XMLOutStream stream)
	{
		stream.Content ("Frequence" , TimeMS);
		stream.Content ("LaserOff" , TimeMSOff);
		stream.Content ("Delay" , PhaseMS);
		// Scale is written with y and z swapped, and Deserialize swaps them back.
		stream.Content ("Scale" , new Vector3(transform.localScale.x,transform.localScale.z,transform.localScale.y));

		return stream;
	
	}

	public override void Deserialize (XMLInStream stream)
	{
		float time = -1f;

		Vector3 scale;

		stream.Content ("Frequence" , out TimeMS);
		stream.ContentOptional("LaserOff" , ref time);
		stream.Content ("Delay" , out PhaseMS);
		stream.Content ("Scale", out scale);

		// A missing LaserOff keeps the -1 sentinel, so the off time defaults to the on time.
		if(time == -1f)
			TimeMSOff = TimeMS;
		else
		TimeMSOff = time;

		transform.localScale = new Vector3(scale.x,scale.z,scale.y);
	}

	private void OnTriggerEnter(Collider other)
	{
	}
}
