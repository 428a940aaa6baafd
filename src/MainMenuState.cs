/*
 * Shows two menu images in turn. The first Enter swaps Image1 for Image2, and the second starts a
 * one-second fade to black that loads the Game level and schedules StartGameState.
 */
using UnityEngine;

public class MainMenuState : GameState 
{
	GameObject fade;
	float fadeTime;
	bool transition;

	GameObject Image1, Image2;
	
	public override void OnActivate()
	{
		transition = false;
		fade = GameObject.Find("Fade");
		fadeTime = 1;

		Image1 = GameObject.Find("Image1");
		Image2 = GameObject.Find("Image2");
	}
	public override void OnDeactivate()
	{
	}

	public override void OnFixedUpdate()
	{}

	public override void OnUpdate()
	{
		if(Input.GetKeyDown(KeyCode.Return))
		{
			if(!Image2.renderer.enabled)
			{
				Image1.renderer.enabled = false;
				Image2.renderer.enabled = true;
			}
			else
			{
				transition = true;
			}
		}

		if(transition)
		{
			fadeTime -= Time.deltaTime;

			if(fadeTime < 0)
			{
				Application.LoadLevel("Game");
				GameManager.instance.SetStateBetweenLevels(typeof(StartGameState));
			}
		}

		// Alpha is 1 - fadeTime, so it is 0 until the fade starts and 1 once it ends.
		fade.renderer.sharedMaterial.color = new Color(0,0,0,1 - fadeTime);
	}
}
