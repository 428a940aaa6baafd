// One test for each job in the game's scope, played through the console host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Reads the fade alpha through sharedMaterial, which, unlike the material property, does not
	/// make Unity clone the material for that renderer.
	/// </summary>
	static float Alpha(string name)
	{
		return Game.Find(name).renderer.sharedMaterial.color.a;
	}

	[Fact]
	public void Title_shows_the_second_image_then_fades_into_the_game()
	{
		Game.Round();
		// The first Return press swaps Image1 for Image2, and the second starts the fade out of
		// the title.
		Game.Load("Title", typeof(MainMenuState));
		Assert.Equal("MainMenuState", Game.State);
		Assert.False(Game.Find("Image2").renderer.enabled);
		Game.Press(1, KeyCode.Return);
		Assert.False(Game.Find("Image1").renderer.enabled);
		Assert.True(Game.Find("Image2").renderer.enabled);
		Game.Press(1, KeyCode.Return);
		// Halfway through the fade, 28 frames after the press, the alpha is about 0.5; 32 more
		// frames finish it and load the Game level.
		Program.Play(28);
		Assert.Equal(0.5f, Alpha("Fade"), 1);
		Program.Play(32);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal("StartGameState", Game.State);
	}

	[Fact]
	public void Intro_fades_in_and_ends_on_the_camera_pose()
	{
		Game.Round();
		Game.Load("Game", typeof(StartGameState));
		Assert.True(Camera.main.animation.isPlaying);
		// The fade starts almost opaque and clears within 60 frames, while the camera animation
		// runs.
		Assert.InRange(Alpha("Fade"), 0.95f, 1);
		Program.Play(60);
		Assert.Equal(0, Alpha("Fade"));
		// The intro hands over to play between 230 and 250 frames after loading, so these two
		// waits bracket that switch.
		Program.Play(170);
		Assert.Equal("StartGameState", Game.State);
		Program.Play(20);
		Assert.Equal("GamePlayState", Game.State);
		Transform camera = Camera.main.transform;
		// Play starts with the camera on its final intro pose.
		Assert.Equal(4.22f, camera.position.y, 2);
		Assert.Equal(-3.57f, camera.position.z, 2);
		Assert.Equal(38.6f, camera.rotation.eulerAngles.x, 1);

		// Reloads the intro to check that a single Return press skips it straight into play.
		Game.Load("Game", typeof(StartGameState));
		Program.Play(1, KeyCode.Return);
		Assert.Equal("GamePlayState", Game.State);
	}

	[Fact]
	public void Round_counts_score_and_fuel_on_the_hud()
	{
		Game.Round();
		Assert.Equal(100, Game.Manager.life);
		Program.Play(60);
		Assert.Equal("Score: 10", Game.Find("Score").GetComponent<TextMesh>().text);
		Assert.Equal("Life: 100", Game.Find("Life").GetComponent<TextMesh>().text);
		Assert.Equal("Fuel: 98", Game.Find("Fuel").GetComponent<TextMesh>().text);
		// Fuel burns one unit a second, and 61 frames of 1/60 s have passed, giving 100 - 1.0167 ≈
		// 98.98, which the HUD shows as 98, dropping the fraction.
		Assert.Equal(100 - 61 / 60f, Game.Manager.fuel, 2);
		Assert.Equal(1, Game.Find("LifeBar").transform.localScale.x);
		// The fuel bar's x scale is the fuel fraction, so about 0.99 here.
		Assert.Equal(Game.Manager.fuel / 100, Game.Find("FuelBar").transform.localScale.x, 2);
	}

	[Fact]
	public void Players_walk_with_their_own_keys()
	{
		Game.Round();
		Transform p1 = Game.Find("Player1").transform, p2 = Game.Find("Player2").transform;
		Vector3 start1 = p1.position, start2 = p2.position;
		// The expected positions fix what happens when player one holds all four of its keys: z
		// falls by 1.5, which is 3 units a second over 30 frames, and x holds. Player two steps
		// 1.5 along x with its right arrow.
		Program.Play(30, KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.RightArrow);
		Assert.Equal(start1.z - 1.5f, p1.position.z, 2);
		Assert.Equal(start1.x, p1.position.x, 2);
		Assert.Equal(start2.x + 1.5f, p2.position.x, 2);
		Assert.Equal(start2.z, p2.position.z, 2);
		// Each player faces its walking direction, 180 for -z and 90 for +x.
		Assert.Equal(180, p1.localRotation.eulerAngles.y, 0);
		Assert.Equal(90, p2.localRotation.eulerAngles.y, 0);
		Assert.Equal("walk", Game.Find("Player1Mesh").animation.playing.name);
		// One frame with no key held drops the mesh back to idle.
		Program.Play(1);
		Assert.Equal("idle", Game.Find("Player1Mesh").animation.playing.name);
	}

	[Fact]
	public void Action_key_takes_and_leaves_a_seat()
	{
		Game.Round();
		Player p1 = Game.Find("Player1").GetComponent<Player>();
		Game.Sit(6, KeyCode.A, KeyCode.E);
		Assert.Equal("LeftOar", p1.chair.name);
		// While seated, walking keys must not move the player off the oar.
		Program.Play(30, KeyCode.W);
		Assert.Equal(0, (p1.transform.position - Game.Find("LeftOar").transform.position).sqrMagnitude, 4);
		Game.Press(1, KeyCode.E);
		Assert.False(p1.isSitting);
	}

	[Fact]
	public void Cannon_turns_and_fires_one_ball_per_press()
	{
		Game.Round();
		Game.Sit(75, KeyCode.S, KeyCode.E);
		Program.Play(20, KeyCode.D);
		// The barrel turns from its 180 rest at 70.1 degrees a second, so 20 frames give 180 +
		// 23.37 ≈ 203.37.
		Assert.Equal(180 + 20 * 70.1f / 60, Game.Find("CannonBarrel").transform.localRotation.eulerAngles.y, 1);
		// Space is held for 10 frames, yet only one ball may appear.
		Program.Play(10, KeyCode.Space);
		Assert.Equal(1, Game.Count("CannonBall(Clone)"));
		CannonBall ball = Game.Find("CannonBall(Clone)").GetComponent<CannonBall>();
		// The ball's direction is the barrel's start-to-end axis scaled to length 10.
		Vector3 aim = (Game.Find("CannonEnd").transform.position - Game.Find("CannonStart").transform.position).normalized * 10;
		Assert.Equal(0, (ball.direction - aim).sqrMagnitude, 3);
		Assert.False(ball.isEnemy);
		Assert.Equal(1, Game.Find("CannonEnd").particleSystem.particleCount);
		Assert.True(Game.Find("Cannon").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Enemy_sails_in_fires_and_sinks_after_two_hits()
	{
		Game.Round();
		Game.Sit(75, KeyCode.S, KeyCode.E);
		GameObject enemy = Game.Spawn(2, Game.Find("SpawnLocation").transform.position);
		Program.Play(1);
		// The enemy starts about 10 units out along x.
		Assert.InRange(Math.Abs(enemy.transform.position.x), 9.9f, 10);
		Program.Play(200);
		// After 200 frames the enemy must be parked within about 0.32 units (squared distance
		// under 0.1) of some enemy location.
		Assert.Contains(GameObject.FindGameObjectsWithTag("EnemyLocation"), l => (l.transform.position - enemy.transform.position).sqrMagnitude < 0.1f);
		Game.Calm(enemy);

		GameObject ball = null;
		// Polls for up to 200 frames for the first enemy ball and stops as soon as one exists,
		// using Unity's object-to-bool test.
		for(int i = 0; i < 200 && !ball; i++)
		{
			Program.Play(1);
			ball = Game.Find("EnemyCannonBall(Clone)");
		}
		// An enemy ball costs 10 life and starts a shake between 2 and 3.
		Assert.Equal(10, Game.LifeLostUntilGone(ball));
		Assert.InRange(GamePlayState.ship.shake, 2, 3);

		Transform barrel = Game.Find("CannonBarrel").transform;
		Vector3 to = enemy.transform.position - barrel.position;
		// Bearing from barrel to enemy in degrees, shifted into 0–360 and offset by the barrel's
		// 180 rest. An enemy straight behind, at bearing 180, gives (180 + 360) % 360 - 180 = 0.
		float turn = (float)(Math.Atan2(to.x, to.z) * 180 / Math.PI + 360) % 360 - 180;
		// Frames of turning at 70.1 degrees a second. A turn of 35.05 needs 30 frames, and a
		// positive turn uses D.
		Game.Press((int)Math.Round(Math.Abs(turn) * 60 / 70.1f), turn > 0 ? KeyCode.D : KeyCode.A);
		Game.Press(1, KeyCode.Space);
		Program.Play(30);
		// The second hit turns on the smoke emission and starts the sinking.
		Game.Press(1, KeyCode.Space);
		Program.Play(60);
		Assert.True(enemy.GetComponent<Enemy>().ps.enableEmission);
		float y = enemy.transform.position.y;
		Program.Play(60);
		// The enemy sinks about one unit a second.
		Assert.Equal(y - 1, enemy.transform.position.y, 1);
		Program.Play(540);
		// After 540 more frames the enemy is destroyed, so the Unity bool conversion is false.
		Assert.False(enemy);
	}

	[Fact]
	public void Spear_splashes_or_reels_a_barrel_in_for_fuel()
	{
		Game.Round();
		Game.Sit(75, KeyCode.DownArrow, KeyCode.RightShift);
		Program.Play(10, KeyCode.RightArrow);
		Assert.Equal(180 + 10 * 70.1f / 60, Game.Find("LauncherArm").transform.localRotation.eulerAngles.y, 1);
		// Turns the arm back to its 180 rest before throwing.
		Game.Press(10, KeyCode.LeftArrow);
		Game.Press(1, KeyCode.RightControl);
		GameObject spear = Game.Find("Spear(Clone)");
		Program.Play(40);
		// A missed spear is gone within 40 frames and leaves exactly one splash.
		Assert.False(spear);
		Assert.Equal(1, Game.Count("Splash(Clone)"));

		Game.Calm(null);
		GameObject barrel = Game.Spawn(1, new Vector3(1.5f, 0.5f, -20));
		// This loop has no frame limit and ends only once the barrel reaches z = -10.
		while(barrel.transform.position.z < -10)
			Program.Play(1);
		Game.Press(1, KeyCode.RightControl);
		spear = Game.Find("Spear(Clone)");
		float fuel = Game.Manager.fuel;
		for(int i = 0; i < 120 && barrel; i++)
		{
			// Fuel is recorded every frame, so after the loop it holds the value from the frame
			// before the barrel vanished.
			fuel = Game.Manager.fuel;
			Program.Play(1);
		}
		Assert.False(barrel);
		Assert.False(spear);
		// The catch adds 20 fuel, and one frame's burn of 1/60 is taken off.
		Assert.Equal(fuel + 20 - 1 / 60f, Game.Manager.fuel, 2);
	}

	[Fact]
	public void One_oar_turns_the_ship_and_slides_the_sea()
	{
		Game.Round();
		Transform drift = Game.Spawn(1, Game.Find("SpawnLocation").transform.position).transform;
		Game.Sit(6, KeyCode.A, KeyCode.E);
		float x = drift.position.x;
		Program.Play(120);
		// One oar yaws the ship 10 degrees a second, so 20 after 120 frames, and a floating object
		// slides 1 unit a second along x.
		Assert.Equal(20, GamePlayState.ship.transform.rotation.eulerAngles.y, 1);
		Assert.Equal(x - 2, drift.position.x, 2);
		Game.Press(1, KeyCode.E);
		Game.Sit(6, KeyCode.RightArrow, KeyCode.RightShift);
		x = drift.position.x;
		Program.Play(120);
		// The right oar turns the other way, to 340 (-20), and the slide reverses.
		Assert.Equal(340, GamePlayState.ship.transform.rotation.eulerAngles.y, 1);
		Assert.Equal(x + 2, drift.position.x, 2);
	}

	[Fact]
	public void Crank_repairs_one_life_a_second()
	{
		Game.Round();
		Game.Spawn(0, GamePlayState.ship.transform.position);
		Game.Sit(18, KeyCode.W, KeyCode.E);
		float life = Game.Manager.life;
		// The object spawned on the ship has already taken 30 life, leaving 70.
		Assert.Equal(70, life, 1);
		Program.Play(120);
		// The crank repairs 1 life a second, so 2 over 120 frames.
		Assert.Equal(life + 2, Game.Manager.life, 2);
		Assert.Equal("manivela", Game.Find("Player1Mesh").animation.playing.name);
		Assert.Equal(10, Game.Find("Handle").transform.rotation.eulerAngles.x, 0);
	}

	[Fact]
	public void Sea_spawns_every_one_to_four_seconds_and_icebergs_hit_the_ship()
	{
		Game.Round();
		GameObject iceberg = Game.Spawn(0, new Vector3(0, 0.5f, -10));
		Program.Play(30);
		// The iceberg moves 3.5 units in half a second, 7 units a second toward the ship.
		Assert.Equal(-6.5f, iceberg.transform.position.z, 1);
		Assert.Equal(30, Game.LifeLostUntilGone(iceberg));
		Assert.Equal(1, Game.Count("Snow(Clone)"));

		List<Vector3> spawnLocations = GameObject.FindGameObjectsWithTag("SpawnLocation").Select(g => g.transform.position).ToList();
		// Seeding with the sea objects already present means that only objects spawned later pass
		// seen.Add.
		HashSet<GameObject> seen = new HashSet<GameObject>(GameObject.FindGameObjectsWithTag("SeaObject"));
		List<float> times = new List<float>();
		for(int i = 0; i < 720; i++)
		{
			Program.Play(1);
			foreach(GameObject g in GameObject.FindGameObjectsWithTag("SeaObject").Where(seen.Add))
			{
				Assert.Contains(g.transform.position, spawnLocations);
				times.Add(Time.time);
			}
		}
		// 720 frames are 12 seconds, and gaps of 1 to 4 seconds allow between 3 and 12 spawns.
		Assert.InRange(times.Count, 3, 12);
		for(int i = 1; i < times.Count; i++)
			Assert.InRange(times[i] - times[i - 1], 1 - 0.02f, 4 + 0.02f);

	}

	[Fact]
	public void Game_over_fades_to_the_how_to_then_starts_a_new_round()
	{
		Game.Round();
		// Four hits of 30 take 120 life from 100.
		for(int i = 0; i < 4; i++)
			Game.Spawn(0, GamePlayState.ship.transform.position);
		Program.Play(2);
		Assert.Equal("ResetGameState", Game.State);
		Assert.True(Game.Find("Fade").renderer.enabled);
		Program.Play(62);
		Assert.Equal("HowToState", Game.State);
		// The fade is fully opaque by the time the how-to state begins.
		Assert.Equal(1, Alpha("Fade"), 1);
		Game.Press(1, KeyCode.Return);
		Program.Play(60);
		Assert.Equal(1, Game.Find("Image1").transform.localPosition.y, 1);
		// KeypadEnter is expected to do nothing here; only the following Return press moves on.
		Game.Press(1, KeyCode.KeypadEnter);
		Game.Press(1, KeyCode.Return);
		Program.Play(90);
		Assert.Equal(0.5f, Alpha("Fade"), 1);
		Program.Play(90);
		// The new round loads the HowToPlay level with life and score reset.
		Assert.Equal("HowToPlay", Application.loadedLevelName);
		Assert.Equal("GamePlayState", Game.State);
		Assert.Equal(100, Game.Manager.life);
		Assert.Equal(0, Game.Manager.score, 0);
	}

	[Fact]
	public void Music_plays_the_intro_then_loops()
	{
		Game.Round();
		AudioSource music = Game.Manager.GetComponent<AudioSource>();
		// Waits at most 400 frames for the intro clip to give way to the loop.
		for(int i = 0; i < 400 && music.clip.name == "intro"; i++)
			Program.Play(1);
		Assert.Equal("loop", music.clip.name);
		// Thirty seconds later the loop is still the clip and still playing.
		Program.Play(30 * 60);
		Assert.Equal("loop", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void Ship_and_enemies_bob_and_a_hit_shakes_the_ship()
	{
		Game.Round();
		Transform ship = GamePlayState.ship.transform;
		Transform enemyMesh = Game.Spawn(2, new Vector3(0, 0, -20)).GetComponent<Enemy>().mesh.transform;
		List<float> shipY = new List<float>(), enemyY = new List<float>();
		for(int i = 0; i < 200; i++)
		{
			Program.Play(1);
			shipY.Add(ship.localPosition.y);
			enemyY.Add(enemyMesh.localPosition.y);
		}
		// The ship bobs between -0.6 and -0.4, and the enemy mesh peaks at 0.1.
		Assert.Equal(-0.6f, shipY.Min(), 2);
		Assert.Equal(-0.4f, shipY.Max(), 2);
		Assert.Equal(0.1f, enemyY.Max(), 2);

		Game.Spawn(0, ship.position);
		float shaken = 0;
		for(int i = 0; i < 10; i++)
		{
			Program.Play(1);
			shaken = Math.Max(shaken, Math.Abs(ship.localPosition.x));
		}
		// A hit shakes the ship sideways by 0.05 to 0.3 within 10 frames, and the shake settles
		// below 0.01 after a further 60.
		Assert.InRange(shaken, 0.05f, 0.3f);
		Program.Play(60);
		Assert.InRange(Math.Abs(ship.localPosition.x), 0, 0.01f);
	}
}
