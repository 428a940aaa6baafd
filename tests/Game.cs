// Plays the game as example/ joins it: its levels, its frame loop and its keys.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	// GameManager lives for the whole process, as the engine's single persistent manager: boot once.
	static Game()
	{
		Levels.Boot();
	}

	public static GameManager Manager { get { return GameManager.instance; } }

	public static string State { get { return Manager.State.name; } }

	// Loads the level with GameManager's own calls, then lets the state start.
	public static void Load(string level, System.Type state)
	{
		Random.seed = 1;
		Application.LoadLevel(level);
		Manager.SetStateBetweenLevels(state);
		Program.Play(2);
	}

	// A new round, its intro skipped with Return.
	public static void Round()
	{
		Load("Game", typeof(StartGameState));
		Press(1, KeyCode.Return);
	}

	// Holds the keys for the frames, then lets them go for a frame.
	public static void Press(int frames, params KeyCode[] keys)
	{
		Program.Play(frames, keys);
		Program.Play(1);
	}

	// Walks holding the key for the frames, then takes the seat there with the action key.
	public static void Sit(int frames, KeyCode walk, KeyCode action)
	{
		Press(frames, walk);
		Press(1, action);
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	// One of GamePlayState's obstacles (0 iceberg, 1 barrel, 2 enemy), made as spawnItems makes it.
	public static GameObject Spawn(int obstacle, Vector3 at)
	{
		GameObject prefab = ((GamePlayState)Manager.State).obstaclePrefabs[obstacle];
		return (GameObject)Object.Instantiate(prefab, at, prefab.transform.rotation);
	}

	// Clears the sea and the enemies' balls of everything but keep, so that nothing else reaches the
	// ship for the next 5 s.
	public static void Calm(GameObject keep)
	{
		foreach(GameObject g in GameObject.FindGameObjectsWithTag("SeaObject"))
			if(g != keep)
				Object.Destroy(g);
		foreach(GameObject g in GameObject.FindGameObjectsWithTag("Untagged"))
			if(g.name == "EnemyCannonBall(Clone)")
				Object.Destroy(g);
		Program.Play(1);
	}

	public static int Count(string name)
	{
		return System.Linq.Enumerable.Count(Object.FindObjectsOfType(typeof(GameObject)), o => o.name == name);
	}

	// Runs frames until the object is gone; returns how much life that cost.
	public static float LifeLostUntilGone(GameObject g)
	{
		float life = Manager.life;
		for(int i = 0; i < 300 && g; i++)
		{
			life = Manager.life;
			Program.Play(1);
		}
		Assert.False(g);
		return life - Manager.life;
	}
}
