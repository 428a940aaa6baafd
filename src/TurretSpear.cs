/*
 * Yaws a turret within plus or minus GameManager.cannonMaxAngle of its starting yaw and fires
 * spears. rotateRight and rotateLeft add to an offset that Update clamps and applies. A spear
 * overlapping a Barrel tagged SeaObject hooks it. The barrel is then reeled toward turretEnd each
 * frame, carrying the spear, and both are destroyed for fuel on arrival.
 */
using UnityEngine;

public class TurretSpear : MonoBehaviour {
	public Transform turretObject;
	public Transform turretEnd;
	public GameObject spearPrefab;

	/// <summary>
	/// Yaw captured in Start; rot is applied as an offset from it.
	/// </summary>
	float startRotationY;

	float rot;

	public Spear spear;
	public Barrel barrel;

	void Start () {
		startRotationY = turretObject.localRotation.eulerAngles.y;
		rot = 0.0f;
	}

	void Update () {

		// Clamping rot itself discards overshoot: with a max of 45, rot 50 becomes 45.
		if (rot > GameManager.instance.cannonMaxAngle) {
			rot = GameManager.instance.cannonMaxAngle;
		}

		if (rot < -GameManager.instance.cannonMaxAngle) {
			rot = -GameManager.instance.cannonMaxAngle;
		}

		turretObject.localRotation = Quaternion.Euler (turretObject.localRotation.eulerAngles.x, startRotationY + rot , turretObject.localRotation.eulerAngles.z);

		if (spear) {
			foreach (GameObject o in GameObject.FindGameObjectsWithTag("SeaObject")) {
				// If several barrels overlap, the last one found this frame is kept.
				if (spear.spear.collider.bounds.Intersects(o.collider.bounds)) {
					Barrel b = o.GetComponent<Barrel>();
					if (b) {
						barrel = b;
					}
				}
			}
		}


		if (barrel) {
			Vector3 dir = turretEnd.transform.position - barrel.transform.position;
			barrel.transform.position += dir.normalized * Time.deltaTime * GameManager.instance.barrelRetrieveSpeed;
			
			if (spear) {
				spear.canMove = false;
				spear.spear.transform.position = barrel.transform.position;
			}
			
			// A squared distance of 0.1 is about 0.32 units.
			if (dir.sqrMagnitude < 0.1f) {
				if (spear)
					Destroy(spear.gameObject);
				Destroy(barrel.gameObject);
				GameManager.instance.fuel += GameManager.instance.refuelAmmount;
			}
		}

	}

	public void rotateRight(float val) {
		rot += val;
	}

	public void rotateLeft(float val) {
		rot -= val;
	}

	public void shoot() {
		Vector3 dir =  (turretEnd.position - turretObject.position).normalized;

		GameObject spearObject = GameObject.Instantiate (spearPrefab, turretEnd.position, spearPrefab.transform.rotation) as GameObject;

		// Only the newest spear is tracked.
		spear = spearObject.GetComponent<Spear>();

		spear.direction = dir * GameManager.instance.spearSpeed;
		// The aimed vertical component is replaced by spearGravity.
		spear.direction.y = GameManager.instance.spearGravity;

	}
}
