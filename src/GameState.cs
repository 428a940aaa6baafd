/*
 * Base for the game states that GameManager switches between and drives each frame.
 */
using UnityEngine;

public abstract class GameState : MonoBehaviour {
	public abstract void OnActivate();
	public abstract void OnDeactivate();
	public abstract void OnUpdate();
	public abstract void OnFixedUpdate();
}
