/*
 * Tilts and bobs the player ship: the rowing flags choose a target yaw that FixedUpdate eases
 * toward, while shake from hits decays each fixed step.
 */
using UnityEngine;

public class Ship : MonoBehaviour {

	public bool leftRotating,rightRotating;
	public float targetRotation;
	public Transform floor;
	public GameObject mesh;
	public GameObject handleMesh;
	public float shake;

	private float angle;

	// Use this for initialization
	void Start () {
		shake = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if(leftRotating && !rightRotating)
		{
			// Only left rowing gives +shipMaxAngle (20 by default), only right rowing gives -20,
			// and both or neither give 0.
			targetRotation = GameManager.instance.shipMaxAngle;
		}
		if(!leftRotating && rightRotating)
		{
			targetRotation = -GameManager.instance.shipMaxAngle;
		}
		if(!leftRotating && !rightRotating)
		{
			targetRotation = 0;
		}
		if(leftRotating && rightRotating)
		{
			targetRotation = 0;
		}

		angle += Time.deltaTime * 2;

		transform.localPosition = new Vector3(
			Mathf.Sin(angle * 100) * 0.1f * shake,
			Mathf.Sin(angle) * 0.1f - 0.5f,
			0);
	}

	void FixedUpdate()
	{
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0,targetRotation,0), 0.08f);
		// A shake of 3 falls to about 1 after ten fixed steps.
		shake *= 0.9f;
	}
}
