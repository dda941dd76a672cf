/*
 * Keeps the current game state, applying startingState on Start; ChangeGameState raises
 * OnGameStateChange only on an actual change, so repeated requests notify no one.
 */
using System;
using UnityEngine;

public class GameStateManager : MonoBehaviour {
	public static GameStateManager Instance;

	[SerializeField]
	private GameState startingState;

	public static Action<GameState> OnGameStateChange;

	public GameState CurrentGameState { get; private set; }

	public static void ChangeGameState(GameState newState)
	{
		if (Instance.CurrentGameState == newState) { return; }

		Instance.CurrentGameState = newState;

		if (OnGameStateChange != null) {
			OnGameStateChange(newState);
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		ChangeGameState(startingState);
	}
}
