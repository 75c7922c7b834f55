/*
 * Static settings and constants shared by the game and the editor: map size, per-player colors,
 * XML tag names and the enums for tiles and level elements.
 */
using UnityEngine;

public class Const {

	public static bool PlayerSpecificGoal = true;

	public static bool ForceShowAll = false;

	public static bool ForceServer = false;

	public static bool UseNetwork = true;

	public static string ServerAddress = "10.1.15.15";

	/// <summary>
	/// Indexed by player id, so ids must stay in 0 to 3.
	/// </summary>
	public static Color[] playerColors = new Color[]{Color.red,Color.blue,Color.green,Color.yellow};


	public static Vector2 sizeMap = new Vector2(36,20); // 36 - 20  en fait

	public const int nbPlayerMax = 4;

	public const string kXmlTagWall = "wall";
	public const string kXmlTagSpawner = "spawner";
	public const string kXmlTagGoal = "goal";

	public enum TYPE_TILE
	{
		GROUND,
		WALL,
	}

	/// <summary>
	/// Saved to XML as integers, so reordering this changes what existing levels load as.
	/// </summary>
	public enum TYPE_LEVEL_ELEMENT
	{
		SPAWNER,
		GOAL,
		ENEMY,
		LASER,
	};
}
