/*
 * Plays the ball scene from seed 7: after "right", a paddle moving left at 20 reads -10 one 0.02
 * step on and 5 half a second later, the ball moves at speed 5, and by 30 seconds the ball is
 * destroyed and the game quits.
 */
using UnityEngine;
using Xunit;

/// <summary>The ball example scene, loaded and played through the host.</summary>
public class BallTests
{
	[Fact]
	public void TheBallKeepsItsSpeedThePaddleSteersAndTheFloorEndsTheGame()
	{
		UnityEngine.Random.InitState(7);
		var scene = BallScene.Load();
		Assert.Equal(Color.red, scene.Floor.GetComponent<Renderer>().material.color);
		var paddle = scene.Paddle.GetComponent<Rigidbody>();
		paddle.velocity = new Vector3(-20, 0, 0);
		scene.Run("right");
		scene.Run("wait 0.02");
		Assert.Equal(-10, paddle.velocity.x, 3);
		scene.Run("wait 0.5");
		Assert.Equal(5, paddle.velocity.x, 3);
		Assert.Equal(5, scene.Ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
		scene.Run("wait 30");
		Assert.True(Application.HasQuit);
		Assert.True(scene.Ball.IsDestroyed);
		Assert.Contains("ball: gone", scene.Screen());
	}
}
