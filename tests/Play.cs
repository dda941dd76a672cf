using UnityEngine;

/// <summary>Steps of a round that several tests share, played with the player's input.</summary>
public static class Play
{
    public static Car Car { get { return (Car)GameManager.CurrentPlayerObject; } }

    public static GameState State { get { return GameStateManager.Instance.CurrentGameState; } }

    /// <summary>Starts the game with that cash and vehicle and taps Play.</summary>
    public static Car Begin(int cash = -1, string vehicle = "sedan")
    {
        Player.Start(cash, vehicle);
        Player.Tap("Play");
        return Car;
    }

    /// <summary>Drives until the chase starts.</summary>
    public static Car Chase(int cash = -1)
    {
        Begin(cash);
        Engine.RunUntil(() => State == GameState.Chased, 10f);
        return Car;
    }
}
