using UnityEngine;

public class Barrel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Makes the barrel drift with the water at the shared water speed; requires a CannonBall
		// on the same object.
		GetComponent<CannonBall>().direction.z = GameManager.instance.waterSpeed;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
