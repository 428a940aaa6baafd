/*
 * Draws a rope through the segment transforms with the LineRenderer, also in the editor. It moves
 * the spear along direction until the spear drops below y = 0, then spawns a splash and removes
 * the whole object.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
[ExecuteInEditMode]
public class Spear : MonoBehaviour {

	LineRenderer line;
	public Transform[] segments;
	public Vector3 direction;
	public GameObject spear;
	public GameObject splash;
	public bool canMove;

	// Use this for initialization
	void Start () {
		canMove = true;
		line = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

		for(int i = 0; i < segments.Length; i++)
		{
			line.SetPosition(i, segments[i].transform.position);
		}

		if(canMove && spear != null)
		{
			spear.transform.position += direction * Time.deltaTime;

			if(spear.transform.position.y < 0)
			{
				Instantiate(splash, spear.transform.position, splash.transform.rotation);
				Destroy(gameObject);
			}
		}
	}
}
