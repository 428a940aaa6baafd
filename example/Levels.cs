// The game's levels as the engine's editor would hold them, built in code: only the objects, names,
// tags, components and inspector values that src/ looks up or is handed. No meshes or textures; a clip
// is a name and a length.
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// Prefabs built once by Boot. Title and Game hand them to scripts on every load. Their roots
	/// carry the prefab flag, so they and their children are never live, and a level change does
	/// not destroy them.
	/// </summary>
	static GameObject ball, iceberg, barrel, enemy, spear;

	// Makes the prefabs, registers the levels and loads the title.
	public static void Boot()
	{
		GameObject explosion = Effect("Explosion");
		ball = Ball("CannonBall", explosion);

		iceberg = SeaObject("Iceberg", 2, 2, 2);
		iceberg.AddComponent<Iceberg>().snowPrefab = Effect("Snow");

		barrel = SeaObject("Barrel", 1, 1, 1);
		barrel.AddComponent<Barrel>();
		barrel.AddComponent<CannonBall>().detectCollision = false;

		enemy = SeaObject("Enemy", 2, 2, 3);
		Enemy e = enemy.AddComponent<Enemy>();
		// These parts are children of the enemy prefab. When an enemy is instantiated, the clone's
		// mesh, cannon, ps and ball fields are pointed at the clone's own children, not at the
		// prefab's.
		e.mesh = Make("EnemyMesh", enemy.transform, 0, 0, 0);
		e.cannon = Make("EnemyCannon", enemy.transform, 0, 0.5f, 0).transform;
		e.cannon.gameObject.AddComponent<ParticleSystem>();
		e.ps = Make("SinkSmoke", enemy.transform, 0, 1, 0).AddComponent<ParticleSystem>();
		e.enemyCannonBallPrefab = Ball("EnemyCannonBall", explosion);
		Sound(enemy, "enemy_shot", 1);

		spear = Prefab("Spear");
		spear.AddComponent<LineRenderer>();
		Spear s = spear.AddComponent<Spear>();
		s.spear = Make("SpearTip", spear.transform, 0, 0, 0);
		Box<Collider>(s.spear, 0.4f, 0.4f, 1, true);
		// Instantiate copies this array and remaps each element, so every spear clone's segments
		// are its own root and tip.
		s.segments = new[] { spear.transform, s.spear.transform };
		s.splash = Effect("Splash");

		// HowToPlay is built by the same Game builder as Game.
		Application.levels["Title"] = Title;
		Application.levels["Game"] = Game;
		Application.levels["HowToPlay"] = Game;
		// LoadLevel only records the name. The Frame call below runs Title at that frame's end and
		// then calls Awake on everything live. Start waits for the next frame.
		Application.LoadLevel("Title");
		Application.Frame();
	}

	static void Title()
	{
		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<GameManager>();
		Sounds sounds = manager.AddComponent<Sounds>();
		// The manager's AudioSource keeps the intro clip too. Because its clip is set, the stub
		// starts playing it when the level wakes.
		sounds.intro = Sound(manager, "intro", 6).clip;
		// The loop clip is attached to no AudioSource here.
		sounds.loop = new AudioClip { name = "loop", length = 20 };
		Make("MainMenuState", manager.transform, 0, 0, 0).AddComponent<MainMenuState>();
		Make("StartGameState", manager.transform, 0, 0, 0).AddComponent<StartGameState>();
		// The index order matters: 0 iceberg, 1 barrel, 2 enemy. The tests' Spawn picks obstacles
		// by these indices.
		Make("GamePlayState", manager.transform, 0, 0, 0).AddComponent<GamePlayState>().obstaclePrefabs = new[] { iceberg, barrel, enemy };
		Make("ResetGameState", manager.transform, 0, 0, 0).AddComponent<ResetGameState>();
		Make("HowToState", manager.transform, 0, 0, 0).AddComponent<HowToState>().positions = new float[] { 0, 1, 2 };
		Make("Fade", null, 0, 0, 0).AddComponent<Renderer>();
		Make("Image1", null, 0, 0, 1).AddComponent<Renderer>();
		// Image2 starts with its renderer off. Image1 stays on.
		Make("Image2", null, 0, 0, 1).AddComponent<Renderer>().enabled = false;
	}

	// Levels "Game" and "HowToPlay". The ship's bow points to -z, where the sea objects come from.
	static void Game()
	{
		Transform camera = Make("Camera", null, 0, 10, -14).transform;
		// This tag is how Camera.main finds the camera.
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<Camera>();
		camera.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "intro", length = 4 };
		// The HUD objects are children of the camera, so they move with it.
		Make("Fade", camera, 0, 0, 0.5f).AddComponent<Renderer>();
		Make("Image1", camera, 0, -3, 1).AddComponent<Renderer>();
		Make("Score", camera, -1, 1, 2).AddComponent<TextMesh>();
		Make("Life", camera, 0, 1, 2).AddComponent<TextMesh>();
		Make("Fuel", camera, 1, 1, 2).AddComponent<TextMesh>();
		Make("LifeBar", camera, 0, 0.9f, 2).AddComponent<Lifebar>();
		Make("FuelBar", camera, 1, 0.9f, 2).AddComponent<FuelBar>();
		Make("water", null, 0, 0, 0).AddComponent<Renderer>();

		Transform ship = Make("Ship", null, 0, -0.5f, 0).transform;
		Ship hull = ship.gameObject.AddComponent<Ship>();
		hull.mesh = Make("ShipMesh", ship, 0, 0, 0);
		Clips(hull.mesh, "remo_direita", "remo_esquerda");
		hull.handleMesh = Make("Handle", ship, 0, 1.2f, 3.2f);
		// This is the only solid collider on the ship. With the ship at y -0.5, the deck's top
		// sits at -0.5 + 0.9 + 0.1 = 0.5. A player at local y 1.91 with a 1.8 tall box has its
		// bottom at 1.41 - 0.9 = 0.51.
		Box<Collider>(Make("Deck", ship, 0, 0.9f, 0), 4, 0.2f, 7, false);
		// Bow and stern are triggers. Bow spans z -3 to 0.5 and stern spans -0.5 to 3 in ship
		// space, so they overlap by 1 around the middle.
		Box<Collider>(Make("Bow", ship, 0, 0.5f, -1.25f), 2.4f, 2, 3.5f, true).gameObject.tag = "ShipCollider";
		Box<Collider>(Make("Stern", ship, 0, 0.5f, 1.25f), 2.4f, 2, 3.5f, true).gameObject.tag = "ShipCollider";
		// The keys go in Crew's order: up, down, left, right, action, shoot.
		Crew("Player1", ship, -0.6f, KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.E, KeyCode.Space);
		Crew("Player2", ship, 0.6f, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.RightShift, KeyCode.RightControl);

		// The cannon seat sits at z -2.9, by the bow.
		Turret cannon = Seat("Cannon", ship, -0.8f, -2.9f).AddComponent<Turret>();
		cannon.turretObject = Arm("CannonBarrel", cannon.transform);
		cannon.turretStart = Make("CannonStart", cannon.turretObject, 0, 0, 0).transform;
		// The barrel is turned 180 degrees by Arm, so local (0, 0, 0.8) lands at (0, 0, -0.8) in
		// seat space, toward the bow.
		cannon.turretEnd = Make("CannonEnd", cannon.turretObject, 0, 0, 0.8f).transform;
		cannon.ps = cannon.turretEnd.gameObject.AddComponent<ParticleSystem>();
		cannon.cannonBallPrefab = ball;
		Sound(cannon.gameObject, "cannon_shot", 1);

		TurretSpear launcher = Seat("SpearLauncher", ship, 1.2f, -2.9f).AddComponent<TurretSpear>();
		launcher.turretObject = Arm("LauncherArm", launcher.transform);
		launcher.turretEnd = Make("LauncherEnd", launcher.turretObject, 0, 0, 0.8f).transform;
		launcher.spearPrefab = spear;

		Seat("LeftOar", ship, -1.6f, 1.2f).AddComponent<Mover>();
		Seat("RightOar", ship, 1.6f, 1.2f).AddComponent<Mover>().moveRight = true;
		// The crank seat sits at the stern. The oars sit to either side at z 1.2.
		Seat("Crank", ship, 0, 2.8f).AddComponent<Repair>();

		// Three spawn points, 40 ahead of the bow, found by tag.
		foreach(float x in new[] { -1.5f, 0, 1.5f })
			Make("SpawnLocation", null, x, 0.5f, -40).tag = "SpawnLocation";
		foreach(float x in new[] { -2.5f, 2.5f })
			Make("EnemyLocation", null, x, 0, -10).tag = "EnemyLocation";
	}

	/// <summary>
	/// With a null parent, the given position is a world position. Otherwise it is relative to the
	/// parent.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Prefab(string name)
	{
		GameObject g = new GameObject(name);
		// This flag hides the object and everything under it from Live. Scripts on it never run
		// and Find cannot see it. Instantiate clears the flag on the clone only.
		g.prefab = true;
		return g;
	}

	/// <summary>
	/// The method is generic so that Crew can size a CharacterController the same way it sizes a
	/// plain Collider.
	/// </summary>
	static T Box<T>(GameObject g, float x, float y, float z, bool trigger) where T : Collider, new()
	{
		T c = g.AddComponent<T>();
		c.size = new Vector3(x, y, z);
		c.isTrigger = trigger;
		return c;
	}

	static GameObject Effect(string name)
	{
		GameObject g = Prefab(name);
		g.AddComponent<ParticleSystem>();
		return g;
	}

	static GameObject Ball(string name, GameObject explosion)
	{
		GameObject g = Prefab(name);
		Box<Collider>(g, 0.3f, 0.3f, 0.3f, true);
		g.AddComponent<CannonBall>().hitExplosion = explosion;
		return g;
	}

	static GameObject SeaObject(string name, float x, float y, float z)
	{
		GameObject g = Prefab(name);
		// The tests' Calm clears the sea by this tag.
		g.tag = "SeaObject";
		Box<Collider>(g, x, y, z, true);
		return g;
	}

	static AudioSource Sound(GameObject g, string clip, float length)
	{
		AudioSource source = g.AddComponent<AudioSource>();
		source.clip = new AudioClip { name = clip, length = length };
		return source;
	}

	static void Clips(GameObject g, params string[] names)
	{
		Animation animation = g.AddComponent<Animation>();
		foreach(string name in names)
			animation.clips.Add(new AnimationClip { name = name, length = 1 });
	}

	// Players and seats share the ship as parent and stand on its deck.
	static void Crew(string name, Transform ship, float x, params KeyCode[] keys)
	{
		GameObject g = Make(name, ship, x, 1.91f, 1.2f);
		// The controller is not a trigger, so each player also blocks the other's Move. At x -0.6
		// and 0.6 with width 0.6, the two players start 0.6 apart.
		Box<CharacterController>(g, 0.6f, 1.8f, 0.6f, false);
		Player player = g.AddComponent<Player>();
		player.mesh = Make(name + "Mesh", g.transform, 0, 0, 0);
		Clips(player.mesh, "walk", "idle", "canhao", "remada", "manivela");
		player.up = keys[0];
		player.down = keys[1];
		player.left = keys[2];
		player.right = keys[3];
		player.action = keys[4];
		player.shoot = keys[5];
	}

	static GameObject Seat(string name, Transform ship, float x, float z)
	{
		GameObject g = Make(name, ship, x, 1.91f, z);
		// Every seat carries the Trigger tag and a 1.2 x 2 x 1.2 trigger box.
		g.tag = "Trigger";
		Box<Collider>(g, 1.2f, 2, 1.2f, true);
		return g;
	}

	// A seat's turning part, low at its front and facing the bow.
	static Transform Arm(string name, Transform seat)
	{
		Transform arm = Make(name, seat, 0, -0.9f, -0.3f).transform;
		// The arm is turned to face -z, the bow's side.
		arm.localRotation = Quaternion.Euler(0, 180, 0);
		return arm;
	}
}
