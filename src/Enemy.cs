/*
 * Level element that loops over a list of waypoints. Its position is derived from the shared
 * global game time, so each client computes the same spot. In the Game scene, Deserialize fills
 * waypoints with the spawn position followed by the saved points. In other scenes it builds sphere
 * children under a Path child, which Serialize reads back by child name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : LevelElement {

	public List<Vector3> waypoints = new List<Vector3>();
	public float speedEnemy = 2.0f;

    private int startWaypointIndex = 0;
    private int endWaypointIndex = 0;
    private float startWaypointTime = 0;
    private float journeyTime = 0;

	private float TotalTime = 0;
    


    private void Awake()
    {
		_type = Const.TYPE_LEVEL_ELEMENT.ENEMY;

    }
	// Use this for initialization
	void Start () {
		if (waypoints != null && waypoints.Count > 0)
		{
			transform.position = waypoints[0];
			endWaypointIndex = 1 % waypoints.Count;

			startWaypointTime = Main.Instance().GameMgr.GlobalTime;
			float distance = Vector3.Distance(waypoints[startWaypointIndex], waypoints[endWaypointIndex]);
			journeyTime = distance / speedEnemy;
			
			
		}

		// The enemy is colored by its owner id and hidden from that owner's local player unless
		// ForceShowAll is set.
		renderer.material.color = Const.playerColors[IdPlayer];

		if(Main.Instance().GameMgr.GetLocalPlayerIndex() != IdPlayer)
		{ 
			renderer.enabled =true;
		}
		else
		{
			if(!Const.ForceShowAll)
				renderer.enabled = false;
		}

		// TotalTime is one full loop, including the closing leg back to the first point. Example:
		// points (0,0,0) and (4,0,0) at speed 2 take 2 + 2 = 4 seconds.
		for(int i = 0 ; i < waypoints.Count ; i++)
		{
			float distance = Vector3.Distance(waypoints[i],waypoints[(i+1)%waypoints.Count]);
			
			TotalTime+=distance/speedEnemy;
		}

	}


	void SetNextWaypoint()
	{
		startWaypointIndex = ++startWaypointIndex % waypoints.Count;
		endWaypointIndex = ++endWaypointIndex % waypoints.Count;
		
		startWaypointTime = Main.Instance().GameMgr.GlobalTime;
		float distance = Vector3.Distance(waypoints[startWaypointIndex], waypoints[endWaypointIndex]);
		journeyTime = distance / speedEnemy;
	}

	// Update is called once per frame
	void Update () {
		if(Application.loadedLevelName != "Game")return;

		// Global time is wrapped into one loop: with TotalTime 4, global time 9 gives 1.
		float time = Main.Instance().GameMgr.GlobalTime % TotalTime;

		for(int i = 0 ; i < waypoints.Count ; i++)
		{
			
			float distance = Vector3.Distance(waypoints[i],waypoints[(i+1)%waypoints.Count]);
			
			float timeI = distance /speedEnemy;

			// Leg durations are subtracted until the leg containing time is found. Inside it, 1 -
			// ratio equals time / timeI, so time 1 on a 2 second leg puts the enemy halfway along.
			if(timeI > time)
			{
				float ratio = ( timeI - time)/timeI;
				transform.position = Vector3.Lerp(waypoints[i],waypoints[(i+1)%waypoints.Count],1-ratio);
				break;
			}
			else
			{
				time -= timeI;
			}
		}
		

	}


	public override XMLOutStream Serialize(XMLOutStream stream)
	{
		Transform path = transform.FindChild("Path");


		// Without a Path child nothing extra is written, not even the speed.
		if(path == null) return  stream;
		
		stream.Start("Speed");
		stream.Content ("Value" , speedEnemy);
		stream.End ();

		stream.Start ("Path");

		for(int i = 0, count = path.childCount ; i < count ; i++)
		{
			// Children are looked up by the names 0, 1, 2 and so on that Deserialize gives them,
			// so order follows the names rather than the hierarchy.
			Transform child = path.FindChild(i.ToString());

			stream.Start("Waypoint");
		
			stream.Content ("Pos", child.position);

			stream.End ();
		}
		stream.End ();
		return stream;
	}

	public override void Deserialize (XMLInStream stream)
	{


		Vector3 pos;

		stream.Start("Speed");
		stream.Content("Value" ,out speedEnemy);
		stream.End ();


		// In Game, the spawn position becomes waypoint 0, so the loop closes back at the spawn.
		if(Application.loadedLevelName == "Game")
		{
			// premier point
			waypoints.Add(transform.position);

			stream.Start ("Path");
			
			// points de l'ennemi

			stream.List("Waypoint", delegate(XMLInStream stream2)
	        {
				stream2.Content ("Pos", out pos);
				waypoints.Add(pos);
		    });
		    
			
			stream.End ();
		
		}else
		{
			stream.Start ("Path");
			
			// points de l'ennemi
			
			int indexWaypoint = 0;
			stream.List("Waypoint", delegate(XMLInStream stream2)
			          {

				// The spheres are parented under the prefab's Path child and named by index so
				// Serialize can find them again.
				Transform path = transform.FindChild("Path");
				
				stream2.Content ("Pos", out pos);
				GameObject go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				go.transform.position = pos;
				go.transform.parent = path;
				go.name = indexWaypoint.ToString();
				go.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
				
				indexWaypoint++;

			});
			
			stream.End ();
		}
	}

	void OnCollisionEnter(Collision collision)
	{

	}
}
