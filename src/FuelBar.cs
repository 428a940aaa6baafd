using UnityEngine;

public class FuelBar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Fuel of 100 gives full width; it is not clamped, so negative fuel flips the bar.
		transform.localScale = new Vector3(GameManager.instance.fuel / 100, 1, 1);
	}
}
