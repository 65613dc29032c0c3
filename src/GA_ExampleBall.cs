/*
 * Ball that starts falling with a small random sideways drift. Every frame, its velocity is
 * rescaled to exactly Speed, so only its direction changes.
 */
using UnityEngine;

public class GA_ExampleBall : MonoBehaviour
{
    public float Speed = 1.0f;

    private void Start()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(Random.value * 0.2f - 0.1f, -1f, 0f) * Speed;
    }

    void Update()
    {
        GetComponent<Rigidbody>().AddForce(Vector3.down * 0.0001f);

        GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * Speed;
    }
}
