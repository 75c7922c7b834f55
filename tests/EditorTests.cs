/*
 * Loads level1 into the LevelEditor scene inside the folder from Play.Folder and checks the tile
 * grid, the player goals and the enemy's path. It then clicks one tile and sends the "S" input.
 * Finally it loads level1 in the Game scene from the same folder and checks the walls, the goal,
 * the enemy's waypoints and speed, and the laser that were built.
 */
using System;
using UnityEngine;
using Xunit;

public class EditorTests
{
	[Fact]
	public void EditedLevelIsSavedAndLoadedByTheGame()
	{
		string folder = Play.Folder();
		Play.Scene("LevelEditor", "level1", folder);
		Func<Vector3, EditorTile> tile = p => Play.Find<EditorTile>(t => t.transform.position == p);
		// The grid is 36 by 20 tiles, so the corner walls checked after loading sit at 0, 0 and
		// 35, 19.
		Assert.Equal(36 * 20, UnityEngine.Object.FindObjectsOfType<EditorTile>().Length);
		Assert.Equal(Const.TYPE_TILE.WALL, tile(new Vector3(14, 0, 11)).Type);
		Assert.Equal(Const.TYPE_TILE.GROUND, tile(new Vector3(14, 0, 13)).Type);
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<PlayerGoal>().Length);
		// One child under Path, plus one, gives the two waypoints the loaded enemy is checked for
		// below.
		Assert.Equal(2, Play.Find<Enemy>(e => true).transform.FindChild("Path").childCount + 1);

		// Click toggles the tile, twice toggles it back.
		for (int i = 0; i < 3; i++)
			Play.Frames(1, "click 5 3");
		// Three clicks leave the tile toggled once, so the game must later build a wall at 5, 3.
		Assert.Equal(Const.TYPE_TILE.WALL, tile(new Vector3(5, 0, 3)).Type);
		Play.Frames(1, "S");
		Play.Frames(1, "");

		Play.Scene("Game", "", folder);
		new LevelManager().LoadLevel("level1");
		Func<float, float, bool> wall = (x, z) => Play.Find<BoxCollider>(c => c.name == "wall" && c.transform.position == new Vector3(x, 0, z)) != null;
		Assert.True(wall(5, 3) && wall(14, 11) && wall(0, 0) && wall(35, 19));
		Assert.False(wall(5, 4));
		Assert.NotNull(Play.Find<PlayerGoal>(g => g.IdPlayer == 3 && g.transform.position == new Vector3(10, 0.5f, 5)));
		Enemy enemy = Play.Find<Enemy>(e => true);
		Assert.Equal(new[] { new Vector3(2, 0.5f, 11), new Vector3(6, 0.5f, 11) }, enemy.waypoints);
		Assert.Equal(2f, enemy.speedEnemy);
		Laser laser = Play.Find<Laser>(l => true);
		Assert.Equal(new Vector3(5, 1, 0.3f), laser.transform.localScale);
		Assert.Equal(new Vector3(4, 0.5f, 17), laser.transform.position);
	}
}
