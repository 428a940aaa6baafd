/*
 * Steps through tutorial images: Enter advances an index and the image glides toward that entry's
 * height. Stepping past the last entry fades to black over three seconds, then loads HowToPlay and
 * schedules GamePlayState.
 */
using UnityEngine;

public class HowToState : GameState {

	public float[] positions;
	public Transform image;
	public GameObject fade;
	public int index;
	private float timer;

	public override void OnActivate()
	{
		timer = -1;

		image = GameObject.Find("Image1").transform;

		fade = GameObject.Find("Fade");
		print(fade.name);

		fade.renderer.sharedMaterial.color = new Color(0,0,0,0);
	}
	public override void OnDeactivate()
	{
	}

	public override void OnFixedUpdate()
	{
		// Moves a tenth of the remaining distance each fixed step.
		image.localPosition = Vector3.Lerp(image.localPosition, new Vector3(0,positions[index],1), 0.1f);
	}

	public override void OnUpdate()
	{
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			index++;
		}
		
		if(index < 0)
			index = 0;

		if(index >= positions.Length)
		{
			index = positions.Length - 1;
			timer = 3.0f;
		}

		if(timer > 0)
		{
			timer -= Time.deltaTime;

			// Alpha climbs from 0 to 1 as the timer falls; at timer 1.5 it is 0.5.
			fade.renderer.sharedMaterial.color = new Color(0,0,0,(3.0f - timer) / 3.0f);


			if(timer < 0)
			{
				Application.LoadLevel("HowToPlay");
				GameManager.instance.SetStateBetweenLevels(typeof(GamePlayState));
			}
		}
	}
}
