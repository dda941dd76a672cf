/*
 * Makes lens flares flash while the game state is Chased and turns them off in any other state.
 * Each light gets its own coroutine with a random start offset. All of these coroutines are
 * stopped together when the state leaves Chased.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LightFlashers : MonoBehaviour {
	[SerializeField] private List<FlashingLight> lights;

	private void OnEnable() {
		GameStateManager.OnGameStateChange += StateChange;
	}
	private void OnDisable() {
		GameStateManager.OnGameStateChange -= StateChange;
	}
	// Use this for initialization
	void Start () {
		// Applies the state that is current at startup, since the event subscription only catches
		// later changes.
		StateChange(GameStateManager.Instance.CurrentGameState);
	}
	void ToggleLights(bool on) {
		foreach (FlashingLight light in lights) {
			light.ToggleLight(on);
		}
	}
	public void StateChange(GameState newState) {
		if (newState == GameState.Chased) {
			foreach (FlashingLight light in lights) {
				StartCoroutine(FlashLight(light));
			}
		}
		else {
			ToggleLights(false);
			// StopAllCoroutines ends every coroutine on this component, which covers all
			// FlashLight loops at once.
			StopAllCoroutines();
		}
	}
	IEnumerator FlashLight(FlashingLight light) {
		// Random start offset between 0 and startTime, so lights sharing an interval fall out of
		// step.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0f, light.startTime));
		while (true) {
			light.ToggleLight(true);
			// One full on/off cycle lasts twice the interval, which is one second with the default
			// 0.5.
			yield return new WaitForSeconds(light.interval);
			light.ToggleLight(false);
			yield return new WaitForSeconds(light.interval);
		}
	}

	[Serializable]
	public class FlashingLight {
		public LensFlare light;
		public float startTime = 0.1f;
		public float interval = 0.5f;
		public void ToggleLight(bool on) {
			light.enabled = on;
		}
	}
}
