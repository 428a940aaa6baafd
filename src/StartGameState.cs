/*
 * Plays the camera's intro animation while fading in from black over one second. When the
 * animation ends or Return is held, it stops the animation, puts the camera at the fixed gameplay
 * pose and switches to GamePlayState.
 */
using UnityEngine;

public class StartGameState : GameState {

	public GameObject fade;
	private float fadeColor;

	public override void OnActivate()
	{
		Camera.main.animation.enabled = true;
		Camera.main.animation.Play();

		fade = GameObject.Find("Fade");
		fade.renderer.sharedMaterial.color = new Color(0,0,0,1);
		fadeColor = 1;
	}
	public override void OnDeactivate()
	{
	}
	public override void OnFixedUpdate()
	{
	}
	public override void OnUpdate()
	{
		fadeColor -= Time.deltaTime;

		// Clamped so the alpha stays at zero.
		if(fadeColor < 0)
			fadeColor = 0;

		fade.renderer.sharedMaterial.color = new Color(0,0,0,fadeColor);

		if(Camera.main.animation.isPlaying == false || Input.GetKey(KeyCode.Return))
		{
			Camera.main.animation.enabled = false;
			Camera.main.transform.position = new Vector3(0,4.22f,-3.57f);
			Camera.main.transform.rotation = Quaternion.Euler(38.6142f,0,0);

			//Passar pra próxima fase
			GameManager.instance.SetState(typeof(GamePlayState));
		}
	}
}
