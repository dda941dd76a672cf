/*
 * Starts a timer whenever the game state becomes Chased and, on any other state change, copies the
 * elapsed duration into the round time.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour
{
	public static GameTimer Instance;

	public int TimeMultiplier = 2;
    private Timer timer = new Timer();

	private void OnEnable()
	{
		Instance = this;
		GameStateManager.OnGameStateChange += StateChange;
		// Each second while CanChase holds, TimeMultiplier money is added; the default of 2 gives
		// 120 per minute.
		InvokeRepeating("UpdateScore", 1f, 1f);
	}

	private void OnDisable()
	{
		GameStateManager.OnGameStateChange -= StateChange;
		CancelInvoke("UpdateScore");
	}

    public float Duration {
        get { return timer.Duration; }
    }

	private void StateChange(GameState newState)
	{
		if (newState == GameState.Chased) {
            timer.Start();
		} else {
			GameManager.Instance.RoundTime = Duration;
			UIManager.Instance.UpdateRoundScore();
		}
	}

	private void UpdateScore()
	{
		if (GameManager.Instance.CanChase) {
			GameManager.Instance.AddToCash(TimeMultiplier);
			UIManager.Instance.UpdateRoundScore();
		}
	}

	private void Update()
	{
		if (!GameManager.Instance.CanChase) { return; }
	}
}
