/*
 * Moves a Rigidbody sideways toward the Horizontal input axis times Speed. Each frame, it applies
 * the velocity change needed, clamped to MaxVelocityChange.
 */
using UnityEngine;

public class GA_ExampleController : MonoBehaviour
{
    // Movement
    public float Speed = 1.0f;
    public float MaxVelocityChange = 10.0f;
    // Update is called once per frame
    void Update()
    {
        Vector3 targetVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, 0);
        targetVelocity *= Speed;
        var velocity = GetComponent<Rigidbody>().velocity;
        // Example: input 1, Speed 5 and a current x velocity of 2 give a change of 3. Y and z are
        // then zeroed, so only x is driven.
        var velocityChange = targetVelocity - velocity;

        velocityChange.x = Mathf.Clamp(velocityChange.x, -MaxVelocityChange, MaxVelocityChange);
        velocityChange.y = 0;
        velocityChange.z = 0;

        GetComponent<Rigidbody>().AddForce(velocityChange, ForceMode.VelocityChange);
    }
}
