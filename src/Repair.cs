using UnityEngine;

/// <summary>
/// Marks a seat as a repair crank; checkRepair looks for this component.
/// </summary>
public class Repair : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
