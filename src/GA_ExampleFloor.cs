/*
 * Red floor. When an object named exactly Ball hits it, the floor reports game over at the ball's
 * position to GA_ExampleHighScore and destroys the ball.
 */
using UnityEngine;

public class GA_ExampleFloor : MonoBehaviour
{
    void Start()
    {
        GetComponent<Renderer>().material.color = Color.red;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Equals("Ball"))
        {
            GA_ExampleHighScore.GameOver(collision.transform.position);

            GameObject.Destroy(collision.gameObject);
        }
    }
}
