/*
 * Drives one enemy ship as a small state machine. Update runs whatever routine the state field
 * holds, and each routine swaps in the next. The cycle moves to a random EnemyLocation, waits
 * three seconds, fires one ball at the player ship, waits three to six seconds, then moves again.
 * CannonBall calls hit, which can switch the cycle to a sinking death.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public delegate void EnemyState();

	private EnemyState state;

	public GameObject mesh;

	private float angle;

	public float shake;

	public Transform cannon;

	private float wait;

	public GameObject enemyCannonBallPrefab;

	public GameObject[] movePositions;
	public Vector3 nextPosition;

	private int hits;

	public ParticleSystem ps;

	private AudioSource audio;

	// Use this for initialization
	void Start () {
		// A zero nextPosition means no target has been chosen yet, and moveTo picks a fresh
		// location when it sees it.
		nextPosition = Vector3.zero;
		state = new EnemyState(moveTo);
		shake = 3;
		Vector3 pos = Vector3.zero;

		// Spawns ten units to the left or right of the origin, each side with even odds.
		pos.x = 10;

		if(Random.value < 0.5f)
			pos.x *= -1;

		transform.position = pos;

		hits = GameManager.instance.enemyHits;

		movePositions = GameObject.FindGameObjectsWithTag("EnemyLocation");

		audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(state != null)
			state();

		angle += Time.deltaTime * 2;

		mesh.transform.localPosition = new Vector3(
			Mathf.Sin(angle * 100) * 0.1f * shake,
			Mathf.Sin(angle) * 0.1f,
			0);
	}

	void FixedUpdate()
	{
		shake *= 0.9f;
	}

	private void moveTo()
	{
		if(nextPosition.sqrMagnitude == 0)
		{
			// Needs at least one object tagged EnemyLocation, or indexing fails.
			nextPosition = movePositions[Random.Range(0, movePositions.Length)].transform.position;
		}

		Vector3 dir = nextPosition - transform.position;

		// Arrival test: the squared distance is under 0.1, so the ship is within about 0.32 units.
		if(dir.sqrMagnitude < 0.1f)
		{
			nextPosition = Vector3.zero;
			state = new EnemyState(waitShoot);
			wait = 3;
		}
		else
		{
			transform.position += dir.normalized * Time.deltaTime * GameManager.instance.enemySpeed;
			transform.LookAt(nextPosition);
		}
	}

	private void waitShoot()
	{
		wait -= Time.deltaTime;

		if(wait <= 0)
			state = new EnemyState(shoot);
	}

	private void waitMove()
	{
		wait -= Time.deltaTime;

		if(wait <= 0)
		{
			nextPosition = Vector3.zero;
			state = new EnemyState(moveTo);
		}
	}

	private void shoot()
	{
		cannon.gameObject.particleSystem.Emit(1);

		CannonBall ball = (Instantiate(enemyCannonBallPrefab, cannon.position, Quaternion.identity) as GameObject).GetComponent<CannonBall>();

		// Aims at the player ship's position at the moment of firing; the ball keeps that fixed
		// direction afterwards.
		ball.direction = (GamePlayState.ship.transform.position - cannon.position).normalized * GameManager.instance.cannonBallSpeed;

		wait = 3 + Random.value * 3;

		nextPosition = Vector3.zero;
		state = new EnemyState(waitMove);

		audio.Play();
	}

	private void death()
	{
		// Sinks one unit per second for the ten seconds set by hit, then removes itself.
		transform.position += Vector3.down * Time.deltaTime;

		wait -= Time.deltaTime;

		if(wait < 0)
		{
			Destroy(gameObject);
		}
	}

	public void hit()
	{
		shake = 3;

		hits--;

		if(hits <= 0)
		{
			ps.enableEmission = true;
			wait = 10;
			state = new EnemyState(death);
		}
	}
}
