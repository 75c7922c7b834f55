/*
 * Drives the Game scene in this process through Play, feeding key lines to the engine and checking
 * the captured output, the scene's objects and the local player's position. Each test begins with
 * Play.Scene, which resets the engine and the output but not the Const statics, so tests that
 * change those set them back. The last test runs the example as a child process instead.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
	static Player LocalPlayer()
	{
		return Main.Instance().GameMgr.Players[Main.Instance().IdPlayer];
	}

	[Fact]
	public void StartsAsServerInTheLobby()
	{
		Play.Scene("Game");
		Assert.Contains("Const.ServerAddress:127.0.0.1", Play.Output);
		Assert.Contains("Try to connect to local server", Play.Output);
		Assert.Contains("ConnectionState: Server", Play.Output);
		Assert.Contains("Play LobbyAmbiance", Play.Output);
		Assert.Contains("SetPlayer: 0", Play.Output);
		Assert.True(Play.Find<HUD>(h => true).transform.FindChild("StartButton").gameObject.active);

		// With ForceServer it is the server at once.
		string folder = Play.Folder();
		// The flag is edited in a fresh copy from Play.Folder, and the Replace only changes
		// anything if the text reads exactly <ForceServer>false.
		File.WriteAllText(Path.Combine(folder, "config.xml"), File.ReadAllText(Path.Combine(folder, "config.xml")).Replace("<ForceServer>false", "<ForceServer>true"));
		Play.Scene("Game", "", folder);
		// Play.Reset leaves Const statics alone, so the flag is put back for later tests.
		Const.ForceServer = false;
		Assert.DoesNotContain("Try to connect", Play.Output);
		Assert.Contains("SetPlayer: 0", Play.Output);
	}

	[Fact]
	public void LaunchLoadsTheLevelAndSpawnsThePlayer()
	{
		Play.Scene("Game");
		Play.Launch();
		foreach (string line in new[] { "Stop LobbyAmbiance", "Play StartGame", "Play Music", "55", "Spawn player: " + Main.Instance().IdPlayer })
			Assert.Contains(line, Play.Output);
		Assert.NotNull(Play.Find<MeshFilter>(m => m.name == "floor"));
		Assert.Equal(8, System.Array.FindAll(UnityEngine.Object.FindObjectsOfType<BoxCollider>(), c => c.name == "wall").Length);
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<PlayerSpawner>().Length);
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<PlayerGoal>().Length);
		Assert.Equal(new Vector3(4, 0.5f, 14), LocalPlayer().transform.position);

		// The gauge shows the time left of the level's 55 s; the player's own hazards are hidden from it.
		TimeGauge gauge = Play.Find<TimeGauge>(g => true);
		Play.Frames(50);
		// The range expects the 50 frames to take about one second of the 55, so the scale sits
		// near 54/55.
		Assert.InRange(gauge.transform.localScale.x, 53.5f / 55, 54.5f / 55);
		Assert.False(Play.Find<Laser>(l => true).renderer.enabled);
		Assert.False(Play.Find<Enemy>(e => true).renderer.enabled);
	}

	[Fact]
	public void ReachingTheGoalWinsAndLaunchesTheNextLevel()
	{
		Play.Scene("Game");
		Play.Launch();
		Play.Frames(30, "RightArrow");

		// Released, the player stops.
		Play.Frames(50, "");
		float x = LocalPlayer().transform.position.x;
		Play.Frames(10);
		// Over 10 more frames the player may drift at most 0.01 to the right, so it has come to
		// rest.
		Assert.InRange(LocalPlayer().transform.position.x, x, x + 0.01f);
		Assert.InRange(x, 4.5f, 9f);

		Play.Frames(150, "D");
		string output = Play.Output;
		Assert.True(output.IndexOf("Play Goal") < output.IndexOf("Stop Music"));
		Assert.True(output.IndexOf("Play Victory") < output.IndexOf("WinLevel: Congratulations"));
		// A client's input that reaches the server after the level's end is dropped
		NetworkManager.Instance.ReceiveCommand(new UpdateInputCommand { PlayerId = Main.Instance().IdPlayer, Input = new PlayerInput() });
		Play.Frames(300, "");
		Assert.DoesNotContain("(in ", Play.Output);
		// A goal at x 12 shows the next level has loaded, and the player is back at its spawn
		// point.
		Assert.NotNull(Play.Find<PlayerGoal>(g => g.transform.position.x == 12));
		Assert.Equal(new Vector3(4, 0.5f, 14), LocalPlayer().transform.position);
	}

	[Fact]
	public void TheLaserOrTheEnemyOfTheOwnColourKills()
	{
		Play.Scene("Game");
		Play.Launch();
		Play.Frames(150, "UpArrow");
		Assert.Contains("Play PlayerHit", Play.Output);
		Assert.Contains("Play GameOver", Play.Output);
		Assert.Contains("WinLevel: You Fail", Play.Output);
		Assert.Equal(Color.red, Play.Find<HUD>(h => true)._winLevel.renderer.material.color);
		Play.Frames(300, "");
		// A goal at x 10, as in the first level, rather than the x 12 that follows a win: failing
		// launches the same level again.
		Assert.NotNull(Play.Find<PlayerGoal>(g => g.transform.position.x == 10));

		Play.Scene("Game");
		Play.Launch();
		LocalPlayer().transform.position = new Vector3(4, 0.5f, 11);
		Play.Frames(250);
		Assert.Contains("WinLevel: You Fail", Play.Output);
	}

	[Fact]
	public void EnemiesAndLasersFollowTheClock()
	{
		Play.Scene("Game");
		Play.Launch();
		Enemy enemy = Play.Find<Enemy>(e => true);
		Laser laser = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Laser"))).GetComponent<Laser>();
		laser.TimeMS = 2000;
		laser.TimeMSOff = 1000;
		// With id 1 the laser belongs to a player other than the local player 0, so it is not
		// hidden and its renderer must turn on.
		laser.IdPlayer = 1;
		for (int i = 0; i < 250; i++)
		{
			Play.Frames(1);
			// 2 units a second from x 2 to 6 and back; the laser is on for the first 2 s of each 3 s.
			float t = Time.fixedTime % 4;
			// At t 1 the enemy is at 4 moving right and at t 3 it is at 4 moving back; both
			// branches give 6 at t 2. Checked to two decimals.
			Assert.Equal(t < 2 ? 2 + 2 * t : 10 - 2 * t, enemy.transform.position.x, 2);
			// At 2.5 s the remainder 2500 exceeds 2000, so the laser must be off; at 3.2 s the
			// remainder is 200 and it is on.
			Assert.Equal(Time.fixedTime * 1000 % 3000 <= 2000, laser.Active && laser.collider.enabled && laser.renderer.enabled);
		}
	}

	[Fact]
	public void OnlyTheGoalOfThePlayersColourCounts()
	{
		Play.Scene("Game");
		Play.Launch();
		LocalPlayer().transform.position = new Vector3(10, 0.5f, 11);
		Play.Frames(5);
		Assert.False(LocalPlayer().IsArrived);
		Assert.DoesNotContain("Play Goal", Play.Output);

		Const.PlayerSpecificGoal = false;
		try
		{
			LocalPlayer().transform.position = new Vector3(10, 0.5f, 8);
			Play.Frames(5);
			Assert.Contains("Play Goal", Play.Output);
		}
		finally
		{
			Const.PlayerSpecificGoal = true;
		}
	}

	[Fact]
	public void ExampleQuitsAtTheEndOfItsInput()
	{
		Play.Reset();
		StringWriter output = new StringWriter();
		using (System.Diagnostics.Process process = Play.Start(Play.Folder(), output, "Game", "SetPlayer: 0"))
		{
			process.StandardInput.WriteLine("Return");
			process.StandardInput.WriteLine("");
			process.StandardInput.Close();
			Assert.True(process.WaitForExit(20000));
			// Without a timeout, WaitForExit also waits for the redirected output to be read to
			// the end, so output is complete when checked.
			process.WaitForExit();
			Assert.Contains("Spawn player: ", output.ToString());
		}
	}
}
