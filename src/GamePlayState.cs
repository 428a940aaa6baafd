/*
 * Runs a round. Each frame it reads both players' keys and seats them on trigger objects. It turns
 * seated input into cannon, oar and repair actions on the shared Ship, drains fuel while adding
 * score, shifts sea objects sideways and spawns obstacles on a timer. When life or fuel reaches
 * zero, control passes to ResetGameState. CannonBall, Iceberg and Enemy read the static ship
 * field.
 */
using UnityEngine;

public class GamePlayState : GameState {

	public Camera mainCamera;

	public GameObject water;

	public Player player1, player2;
	public static Ship ship;

	public GameObject[] triggers;

	public TextMesh scoreText, lifeText, fuelText;

	public GameObject[] spawnLocations;
	public GameObject[] obstaclePrefabs;

	private float waterAnim;
	private float spawnTimer;

	public GameObject fade;

	/// <summary>
	/// Finds scene objects by name or tag, so the Game scene must contain them before activation;
	/// also restarts score at 0 and life and fuel at 100.
	/// </summary>
	public override void OnActivate()
	{
		mainCamera = Camera.main;

		water = GameObject.Find("water");

		player1 = GameObject.Find("Player1").GetComponent<Player>();
		player2 = GameObject.Find("Player2").GetComponent<Player>();
		ship = GameObject.Find("Ship").GetComponent<Ship>();

		triggers = GameObject.FindGameObjectsWithTag("Trigger");

		scoreText = GameObject.Find("Score").GetComponent<TextMesh>();

		lifeText = GameObject.Find("Life").GetComponent<TextMesh>();

		fuelText = GameObject.Find("Fuel").GetComponent<TextMesh>();

		GameManager.instance.score = 0;
		GameManager.instance.life = 100;
		GameManager.instance.fuel = 100;

		spawnLocations = GameObject.FindGameObjectsWithTag("SpawnLocation");

		fade = GameObject.Find("Fade");

		fade.renderer.enabled = false;
	}
	public override void OnDeactivate()
	{
	}
	public override void OnFixedUpdate()
	{
	}
	public override void OnUpdate()
	{
		//Game Over
		if(GameManager.instance.life <= 0)
		{
			// These checks use last frame's values, and the rest of this method still runs after
			// the state change.
			GameManager.instance.SetState(typeof(ResetGameState));
		}

		if(GameManager.instance.fuel <= 0)
		{
			GameManager.instance.SetState(typeof(ResetGameState));
		}

		// With the defaults, score grows by 10 per second and fuel falls by 1 per second, so a
		// full tank lasts 100 seconds.
		GameManager.instance.score += GameManager.instance.scorePerSecond * Time.deltaTime;
		GameManager.instance.fuel -= GameManager.instance.fuelPerSecond * Time.deltaTime;

		scoreText.text = string.Format("Score: {0}", Mathf.FloorToInt(GameManager.instance.score));

		lifeText.text = string.Format("Life: {0}", Mathf.FloorToInt(GameManager.instance.life));

		fuelText.text = string.Format("Fuel: {0}", Mathf.FloorToInt(GameManager.instance.fuel));

		waterAnim += Time.deltaTime * 20;
		water.renderer.sharedMaterial.SetVector("WaveSpeed", new Vector4(0,30,-8,30.5f));

		//Input do 1º jogador
		checkPlayerInput(player1);
		//Input do 2º jogador
		checkPlayerInput(player2);

		checkTriggers(player1);
		checkTriggers(player2);

		checkCannons(player1);
		checkCannons(player2);

		checkRepair(player1);
		checkRepair(player2);



		if(!player1.isSitting && !player2.isSitting)
			ship.targetRotation = 0;

		moveSeaObjects();

		spawnItems();
	}

	private void checkPlayerInput(Player player)
	{
		if(player.chair != null)
			return;

		Vector3 move = Vector3.zero;

		// Down overrides up when both are held, while left and right cancel to zero.
		if(Input.GetKey(player.up))
			move.z = 1;
		if(Input.GetKey(player.down))
			move.z = -1;
		if(Input.GetKey(player.right))
			move.x += 1;
		if(Input.GetKey(player.left))
			move.x += -1;

		// The step is scaled by playerSpeed and frame time, e.g. 3 × 1/60 = 0.05 units for one
		// frame at 60 fps.
		player.Move(move * GameManager.instance.playerSpeed * Time.deltaTime);

		if(move.sqrMagnitude > 0)
			player.mesh.animation.Play("walk");
		else
			player.mesh.animation.Play("idle");
	}

	private void checkTriggers(Player player)
	{
		// Acts on key release, so one press toggles once.
		if(Input.GetKeyUp(player.action))
		{
			foreach(GameObject trigger in triggers)
			{
				if(trigger.collider.bounds.Intersects(player.collider.bounds))
				{
					// Leaving an oar seat stops that side's rowing flag.
					if(player.isSitting)
					{
						Mover mover = trigger.GetComponent<Mover>();

						if(mover)
						{
							if(mover.moveRight)
								ship.rightRotating = false;
							else
								ship.leftRotating = false;
						}
					}

					// Toggles the seat for each intersecting trigger, unless the other player
					// already sits on that same trigger.
					if(player == player1 && (player2.isSitting == false || player2.chair != trigger))
						player.sit(trigger);
					else if(player == player2 && (player1.isSitting == false || player1.chair != trigger))
						player.sit(trigger);
				}
			}
		}
	}

	private void checkCannons(Player player)
	{
		if(player.isSitting)
		{
			Turret turret = player.chair.GetComponent<Turret>();

			if(turret)
			{
				if(Input.GetKey(player.right))
				{
					// With the defaults the turret turns 70.1 degrees per second, and Turret
					// clamps the total to ±30.1.
					turret.rotateRight(Time.deltaTime * GameManager.instance.cannonRotationSpeed);
				}
				
				if(Input.GetKey(player.left))
				{
					turret.rotateLeft(Time.deltaTime * GameManager.instance.cannonRotationSpeed);
				}

				if(Input.GetKeyDown(player.shoot))
				{
					turret.shoot();
					player.mesh.animation.Play("canhao");
				}
				else
				{
					player.mesh.animation.Play("canhao");
				}
			}

			Mover mover = player.chair.GetComponent<Mover>();

			// The rowing flag is set again every frame the seat is held, and checkTriggers clears
			// it when the player stands.
			if(mover)
			{
				player.mesh.animation.Play("remada");
				if(mover.moveRight)
				{
					ship.rightRotating = true;
					ship.mesh.animation.Play("remo_direita");
				}
				else
				{
					ship.leftRotating = true;
					ship.mesh.animation.Play("remo_esquerda");
				}
				
			}
			else if(!ship.leftRotating && !ship.rightRotating)
			{
				// A seat without an oar stops the ship's rowing animation, unless the other player rows.
				ship.mesh.animation.Stop();
			}

			TurretSpear turretSpear = player.chair.GetComponent<TurretSpear>();

			if(turretSpear)
			{
				if(Input.GetKey(player.right))
				{
					turretSpear.rotateRight(Time.deltaTime * GameManager.instance.cannonRotationSpeed);
				}
				
				if(Input.GetKey(player.left))
				{
					turretSpear.rotateLeft(Time.deltaTime * GameManager.instance.cannonRotationSpeed);
				}
				
				// Fires only while the spear turret's spear field is false.
				if(turretSpear.spear == false)
				{
					if(Input.GetKeyDown(player.shoot))
					{
						turretSpear.shoot();
					}
				}
			}
		}
		else
		{
			if(player.chair)
			{
				Mover mover = player.chair.GetComponent<Mover>();
				
				if(mover)
				{
					if(mover.moveRight)
						ship.rightRotating = false;
					else
						ship.leftRotating = false;
				}
			}
		}
	}

	private void checkRepair(Player player)
	{
		if(player.isSitting)
		{
			Repair repair = player.chair.GetComponent<Repair>();

			if(repair)
			{
				player.mesh.animation.Play("manivela");

				ship.handleMesh.transform.RotateAround(Vector3.right, Time.deltaTime * 5);

				// Repairs repairAmmount life per second, 1 by default, capped at 100.
				GameManager.instance.life += GameManager.instance.repairAmmount * Time.deltaTime;

				if(GameManager.instance.life > 100)
					GameManager.instance.life = 100;
			}
		}
	}

	private void moveSeaObjects()
	{
		float shift = 0;

		// Exactly one rowing side moves sea objects one unit per second along x, with right rowing
		// pushing toward +x; both or neither leave them still.
		if(ship.rightRotating && !ship.leftRotating)
		{
			shift = 1;
		}

		if(!ship.rightRotating && ship.leftRotating)
		{
			shift = -1;
		}

		shift *= Time.deltaTime;

		foreach(GameObject seaObj in GameObject.FindGameObjectsWithTag("SeaObject"))
		{
			seaObj.transform.position += new Vector3(shift,0,0);
		}
	}

	private void spawnItems()
	{
		spawnTimer -= Time.deltaTime;

		if(spawnTimer < 0)
		{
			// The next delay lies between spawnMinTime and spawnMaxTime, 1 to 4 seconds by
			// default. spawnTimer starts at zero, so the first obstacle of the first round appears
			// on its first frame.
			spawnTimer = GameManager.instance.spawnMinTime + Random.value * (GameManager.instance.spawnMaxTime - GameManager.instance.spawnMinTime);

			// Needs at least one spawn location and prefab.
			GameObject spawnLocation = spawnLocations[Random.Range(0, spawnLocations.Length)];
			// The integer Random.Range excludes its upper bound, so every index it returns is
			// valid.
			GameObject prefab = obstaclePrefabs[Random.Range(0, obstaclePrefabs.Length)];

			// Spawned obstacles keep their prefab's own rotation.
			Instantiate(prefab, spawnLocation.transform.position, prefab.transform.rotation);
		}
	}
}
