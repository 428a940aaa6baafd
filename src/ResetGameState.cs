/*
 * After game over, fades to black over one second, with alpha rising from 0 to 1, then switches to
 * HowToState.
 */
using UnityEngine;

public class ResetGameState : GameState {

	public GameObject fade;
	private float fadeTime;

	public override void OnActivate()
	{
		fadeTime = 1;

		fade = GameObject.Find("Fade");
		fade.renderer.enabled = true;
		fade.renderer.sharedMaterial.color = new Color(0,0,0,0);
	}

	public override void OnDeactivate()
	{
	}
	public override void OnFixedUpdate()
	{}
	
	public override void OnUpdate()
	{
		fadeTime -= Time.deltaTime;

		if(fadeTime < 0)
		{
			GameManager.instance.SetState(typeof(HowToState));
		}

		fade.renderer.sharedMaterial.color = new Color(0,0,0,1 - fadeTime);
	}
}
