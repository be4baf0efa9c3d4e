using UnityEngine;

// Require a rigidbody to be attached to the same game object
[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Controls/Rotating Character Controller")]

public class RotatingPlayerController : Script
{

    public float moveSpeed = 7.0f;
    public float speedSmoothing = .2f;

    public float moveDamping = .9f;
    public float turnDamping = .8f;

    public float rotateSpeed = 300.0f;

    CollisionFlags collisionFlags = CollisionFlags.None;
    Rigidbody rb;

    float currentSpeed = 0.0f;
    float currentTurnSpeed = 0.0f;

    Vector3 moveDirection = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        ApplyMovement();
        ApplyGravity();
    }

    public bool IsGrounded()
    {
        return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
    }

    public void ApplyMovement()
    {
        float forwards = Input.GetAxisRaw("Vertical");
        float sideways = Input.GetAxisRaw("Horizontal");

        // Only the size of the vertical input sets the speed; its sign picks the facing below.
        Vector3 v = Mathf.Abs(forwards) * transform.forward;
        if (forwards != 0)
        {

            // A negative forward input turns toward the back, at most rotateSpeed degrees per
            // second.
            moveDirection = Vector3.RotateTowards(
                transform.forward,
                forwards * transform.forward,
                rotateSpeed * Mathf.Deg2Rad * Time.deltaTime,
                1000);

            moveDirection = moveDirection.normalized;

            // The fixed smoothing factor closes 20% of the speed gap per physics step, whatever
            // the step length.
            currentSpeed = Mathf.Lerp(currentSpeed, Mathf.Min(v.magnitude, 1f) * moveSpeed, speedSmoothing);
            currentTurnSpeed = sideways * rotateSpeed;
        }

        // Horizontal velocity is written every step, so with no input the body coasts as
        // moveDirection decays; the vertical part is kept, so gravity still pulls it down.
        Vector3 velocity = moveDirection * currentSpeed;
        velocity.y = rb.velocity.y;
        rb.velocity = velocity;

        rb.angularVelocity = new Vector3(0, currentTurnSpeed * Mathf.Deg2Rad, 0);

        // Per-step decay: after 10 steps without input, 0.9^10 leaves about 35% of the velocity.
        moveDirection *= moveDamping;
        currentTurnSpeed *= turnDamping;
    }

    public void ApplyGravity()
    {

    }
}
