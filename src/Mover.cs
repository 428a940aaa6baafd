using UnityEngine;

public class Mover : MonoBehaviour {

	/// <summary>
	/// Chooses which oar this seat rows: true sets Ship.rightRotating, false sets leftRotating.
	/// </summary>
	public bool moveRight;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
