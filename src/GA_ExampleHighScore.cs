using UnityEngine;

public static class GA_ExampleHighScore
{
    /// <summary>
    /// Ends the ball game and logs where the ball fell.
    /// </summary>
    public static void GameOver(Vector3 position)
    {
        Debug.Log("Game over: the ball fell at " + position);
        Application.Quit();
    }
}
