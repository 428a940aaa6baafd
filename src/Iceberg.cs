using UnityEngine;

public class Iceberg : MonoBehaviour {

	public GameObject snowPrefab;
	public Vector3 direction;
	// Use this for initialization
	void Start () {
		direction.z = GameManager.instance.waterSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		//Move
		transform.position += direction * Time.deltaTime;

		//Detect Collision
		foreach(GameObject obstacle in GameObject.FindGameObjectsWithTag("ShipCollider"))
		{
			// The iceberg is used up by its first contact; Destroy only takes effect at the end of
			// the frame.
			if(obstacle.collider.bounds.Intersects(collider.bounds))
			{
				Instantiate(snowPrefab, transform.position, Quaternion.identity);
				Destroy(gameObject);
				GameManager.instance.life -= GameManager.instance.icebergDamage;
				GamePlayState.ship.shake = 3;
				break;
			}
		}
	}
}
