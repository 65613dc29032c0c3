// The ball example scene, built as its scene file would hold it: a ball that falls at a steady
// speed, a paddle steered with the Horizontal axis, walls and a floor that ends the game.
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the ball game from plain game objects and prints the ball, paddle and floor for the host;
/// Load must run before Screen, which reads the three fields Load fills.
/// </summary>
public class BallScene : HostScene
{
	public GameObject Ball, Paddle, Floor;

	public static BallScene Load()
	{
		var scene = new BallScene();
		var camera = Make("Main Camera", null, 0, 0);
		// The camera is at x and y zero with orthographicSize 5 on a 480 by 800 screen, so the
		// view spans x from -3 to 3 and y from -5 to 5. The ball at (0, 2) therefore prints as
		// (240, 560).
		camera.transform.localPosition = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		scene.Ball = Make("Ball", null, 0, 2);
		scene.Ball.AddComponent<SphereCollider>().radius = 0.25f;
		scene.Ball.AddComponent<Rigidbody>().useGravity = false;
		scene.Ball.AddComponent<GA_ExampleBall>().Speed = 5;
		scene.Paddle = Make("Paddle", null, 0, -3.5f);
		scene.Paddle.AddComponent<BoxCollider>().size = new Vector3(1.6f, 0.3f, 1);
		var paddleBody = scene.Paddle.AddComponent<Rigidbody>();
		paddleBody.useGravity = false;
		paddleBody.mass = 10;
		scene.Paddle.AddComponent<GA_ExampleController>().Speed = 5;
		scene.Floor = Make("Floor", null, 0, -5.25f);
		scene.Floor.AddComponent<BoxCollider>().size = new Vector3(20, 0.5f, 1);
		scene.Floor.AddComponent<Renderer>();
		scene.Floor.AddComponent<GA_ExampleFloor>();
		// Each wall is 0.5 thick and centred 0.25 outside the view, so the inner faces of both
		// side walls, the top wall and the floor lie on the view's edges.
		var left = Make("Left Wall", null, -3.25f, 0);
		left.AddComponent<BoxCollider>().size = new Vector3(0.5f, 20, 1);
		var right = Make("Right Wall", null, 3.25f, 0);
		right.AddComponent<BoxCollider>().size = new Vector3(0.5f, 20, 1);
		var top = Make("Top Wall", null, 0, 5.25f);
		top.AddComponent<BoxCollider>().size = new Vector3(20, 0.5f, 1);
		Player.Load(camera, scene.Ball, scene.Paddle, scene.Floor, left, right, top);
		return scene;
	}

	public override string Screen()
	{
		var screen = new StringBuilder();
		screen.AppendLine(Ball.IsDestroyed ? "ball: gone" : "ball: " + Pixel(Ball.transform.position) + " speed " + Ball.GetComponent<Rigidbody>().velocity.magnitude.ToString("F1"));
		screen.AppendLine("paddle: " + Pixel(Paddle.transform.position));
		// The Renderer makes a white material the first time it is read, so the floor prints as
		// white until its colour is changed.
		screen.Append("floor: " + Floor.GetComponent<Renderer>().material.color);
		if (Application.HasQuit) screen.Append("\nquit");
		return screen.ToString();
	}
}
