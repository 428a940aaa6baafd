// The rules that the jobs rest on.
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void Seat_held_by_the_other_player_cannot_be_taken_and_leaving_an_oar_releases_it()
	{
		Game.Round();
		Player p1 = Game.Find("Player1").GetComponent<Player>(), p2 = Game.Find("Player2").GetComponent<Player>();
		Game.Sit(6, KeyCode.A, KeyCode.E);
		Game.Press(40, KeyCode.LeftArrow);
		// Player two stands inside player one's seat collider, so only the ownership rule can stop
		// the sit.
		Assert.True(p2.collider.bounds.Intersects(p1.chair.collider.bounds));
		Game.Press(1, KeyCode.RightShift);
		Assert.False(p2.isSitting);
		// The left oar keeps rotating the ship while player one is seated at it.
		Assert.True(GamePlayState.ship.leftRotating);
		Game.Press(1, KeyCode.E);
		// Leaving the oar clears leftRotating and frees the seat for player two.
		Assert.False(GamePlayState.ship.leftRotating);
		Game.Press(1, KeyCode.RightShift);
		Assert.Equal("LeftOar", p2.chair.name);
	}

	[Fact]
	public void Cannon_stops_at_its_largest_angle_either_way()
	{
		Game.Round();
		Game.Sit(75, KeyCode.S, KeyCode.E);
		Transform barrel = Game.Find("CannonBarrel").transform;
		Program.Play(60, KeyCode.D);
		// The barrel clamps at 30.1 degrees each side of 180. One second at 70.1 degrees a second
		// would otherwise overshoot, and 120 frames the other way reach the opposite stop.
		Assert.Equal(180 + 30.1f, barrel.localRotation.eulerAngles.y, 2);
		Program.Play(120, KeyCode.A);
		Assert.Equal(180 - 30.1f, barrel.localRotation.eulerAngles.y, 2);
	}

	[Fact]
	public void Launcher_throws_no_second_spear_while_one_is_out()
	{
		Game.Round();
		Game.Sit(75, KeyCode.DownArrow, KeyCode.RightShift);
		Game.Press(1, KeyCode.RightControl);
		// The second throw comes while the first spear still exists.
		Game.Press(1, KeyCode.RightControl);
		Assert.Equal(1, Game.Count("Spear(Clone)"));
	}

	[Fact]
	public void Repair_stops_at_full_life()
	{
		Game.Round();
		Game.Sit(18, KeyCode.W, KeyCode.E);
		// Life starts full, so a second of cranking must not push it past 100.
		Program.Play(60);
		Assert.Equal(100, Game.Manager.life);
	}

	[Fact]
	public void Both_oars_keep_the_ship_straight()
	{
		Game.Round();
		Transform drift = Game.Spawn(1, Game.Find("SpawnLocation").transform.position).transform;
		Game.Press(6, KeyCode.A, KeyCode.RightArrow);
		// Both players sit on their oars on the same frame, so neither oar turns the ship alone.
		Game.Press(1, KeyCode.E, KeyCode.RightShift);
		float x = drift.position.x;
		Program.Play(60);
		Assert.Equal(0, GamePlayState.ship.transform.rotation.eulerAngles.y);
		// Equal oars leave both the heading and the drift exactly unchanged.
		Assert.Equal(x, drift.position.x);
	}

	[Fact]
	public void Fuel_at_zero_ends_the_round()
	{
		Game.Round();
		Game.Manager.fuel = 0.5f;
		// 0.5 fuel burns out in 30 frames at one unit a second, and 32 frames leave a margin.
		Program.Play(32);
		Assert.Equal("ResetGameState", Game.State);
	}

	[Fact]
	public void Setting_the_current_state_again_does_nothing()
	{
		Game.Round();
		Program.Play(60);
		// The score is 10 after a second; if SetState restarted the same state, the score would
		// reset.
		Game.Manager.SetState(typeof(GamePlayState));
		Assert.Equal(10, Game.Manager.score, 0);
	}

	[Fact]
	public void Ball_or_iceberg_on_both_ship_colliders_costs_its_damage_once()
	{
		Game.Round();
		Vector3 amidships = GamePlayState.ship.transform.position;
		// Amidships overlaps both ship colliders, yet an iceberg costs 30 and an enemy ball 10,
		// each counted only once.
		Assert.Equal(30, Game.LifeLostUntilGone(Game.Spawn(0, amidships)));
		GameObject ball = ((GamePlayState)Game.Manager.State).obstaclePrefabs[2].GetComponent<Enemy>().enemyCannonBallPrefab;
		Assert.Equal(10, Game.LifeLostUntilGone((GameObject)Object.Instantiate(ball, amidships, Quaternion.identity)));
	}
}
