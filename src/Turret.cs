/*
 * Aims a player cannon by yaw and fires cannon balls along its barrel; GamePlayState calls
 * rotateRight, rotateLeft and shoot.
 */
using UnityEngine;

public class Turret : MonoBehaviour {

	public Transform turretObject;
	public Transform turretStart;
	public Transform turretEnd;

	public ParticleSystem ps;

	public GameObject cannonBallPrefab;

	private float startRotationY;
	/// <summary>
	/// Yaw offset from the starting angle. The rotate calls change it freely and Update clamps it
	/// to ±cannonMaxAngle, so with the default 35 becomes 30.1.
	/// </summary>
	private float rot;

	private AudioSource audio;

	// Use this for initialization
	void Start () {
		startRotationY = turretObject.localRotation.eulerAngles.y;
		rot = 0;
		audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(rot > GameManager.instance.cannonMaxAngle)
		{
			rot = GameManager.instance.cannonMaxAngle;
		}

		if(rot < -GameManager.instance.cannonMaxAngle)
		{
			rot = -GameManager.instance.cannonMaxAngle;
		}

		turretObject.localRotation = Quaternion.Euler(turretObject.localRotation.eulerAngles.x, startRotationY + rot, turretObject.localRotation.eulerAngles.z);
	}

	public void rotateRight(float val)
	{
		rot += val;
	}

	public void rotateLeft(float val)
	{
		rot -= val;
	}

	public void shoot()
	{
		ps.Emit(1);

		// The barrel direction runs from the start marker to the end marker and is scaled to
		// cannonBallSpeed. Setting isEnemy false makes the ball check SeaObject enemies instead of
		// the ship.
		Vector3 direction = (turretEnd.position - turretStart.position).normalized;

		GameObject ball = Instantiate(cannonBallPrefab, turretEnd.position, Quaternion.identity) as GameObject;

		ball.GetComponent<CannonBall>().direction = direction * GameManager.instance.cannonBallSpeed;

		ball.GetComponent<CannonBall>().isEnemy = false;

		audio.Play();
	}
}
