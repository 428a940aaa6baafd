using UnityEngine;

public class CannonBall : MonoBehaviour {

	public Vector3 direction;
	public GameObject hitExplosion;
	public bool isEnemy = true;
	public bool detectCollision = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Movement runs before the collision check, so a ball keeps moving even when
		// detectCollision is false.
		transform.position += direction * Time.deltaTime;

		if(!detectCollision)
			return;

		//Detect Collision
		Enemy enemy;

		// Enemy balls hit only ship colliders and player balls hit only sea objects that carry an
		// Enemy, so balls never hit their own side.
		if(isEnemy)
		{
			foreach(GameObject obstacle in GameObject.FindGameObjectsWithTag("ShipCollider"))
			{
				if(obstacle.collider.bounds.Intersects(collider.bounds))
				{
					// Used up by its first hit, though Destroy only takes effect at the end of the frame.
					GameManager.instance.life -= GameManager.instance.cannonDamage;
					GamePlayState.ship.shake = 3;

					if(hitExplosion)
						Instantiate(hitExplosion, transform.position + Vector3.up, Quaternion.identity);

					Destroy(gameObject);
					break;
				}
			}
		}
		else
		{
			// Icebergs and barrels share the SeaObject tag but have no Enemy, so they are skipped
			// here.
			foreach(GameObject enemyObject in GameObject.FindGameObjectsWithTag("SeaObject"))
			{
				enemy = enemyObject.GetComponent<Enemy>();

				if(enemy != null)
				{
					if(enemyObject.collider.bounds.Intersects(collider.bounds))
					{
						enemy.hit();

						if(hitExplosion)
							Instantiate(hitExplosion, transform.position + Vector3.up, Quaternion.identity);
						
						Destroy(gameObject);
					}
				}
			}
		}
	}
}
