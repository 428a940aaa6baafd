using UnityEngine;

public class Lifebar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Life of 100 gives full width; life is clamped to 100 only by repair.
		transform.localScale = new Vector3(GameManager.instance.life / 100, 1, 1);
	}
}
