/*
 * Moves a character with its CharacterController while standing and pins it to its seat while
 * sitting; GamePlayState supplies movement and seat changes through Move and sit.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	private Vector3 prevPos;
	private CharacterController cc;
	private Vector3 look;

	public GameObject mesh;

	public GameObject chair;
	public bool isSitting;

	public KeyCode up,down,left,right,action,shoot;

	// Use this for initialization
	void Start () {
		prevPos = transform.localPosition;

		cc = GetComponent<CharacterController>();
		isSitting = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(isSitting)
		{
			transform.localPosition = chair.transform.localPosition;
			transform.localRotation = chair.transform.localRotation;
		}
		else
		{
			cc.Move(Vector3.down * Time.deltaTime);
		}
	}

	void FixedUpdate()
	{
		// Turns smoothly to face the last move: look points backward, so it is negated, and the
		// threshold skips LookRotation on a zero vector.
		if(look.sqrMagnitude > 0.000001f)
		{
			transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.LookRotation(-look), 0.4f);
		}
	}

	public void Move(Vector3 speed)
	{
		if(isSitting == false)
		{
			prevPos = transform.position;
			cc.Move(speed);
			look = prevPos - transform.position;
		}
	}

	public void sit(GameObject obj)
	{
		isSitting = !isSitting;

		if(isSitting)
			chair = obj;
		else
			chair = null;
	}
}
