/*
 * Moves a physics-driven character on the ground plane from the Horizontal and Vertical input
 * axes. Each physics step it computes a target velocity, changes the Rigidbody velocity toward it,
 * and sets a jump speed when Jump is held. It switches the "walking" flag on the animator held by
 * CharInteraction.Instance. Gravity is applied by hand every step, and contact through
 * OnCollisionStay marks the character as grounded.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class CharacterControls : MonoBehaviour
{
    bool grounded = false;
    Rigidbody rigidbody;

    public Transform legs;
 
    public float speed = 10.0f;
    public float gravity = 10.0f;
    public float maxVelocityChange = 10.0f;
    public bool canJump = true;
    public float jumpHeight = 2.0f;
    float cantMove;
    void Awake () {
        rigidbody = GetComponent<Rigidbody>();
        // Rotation is frozen so contact forces cannot tip the capsule, and built-in gravity is off
        // because FixedUpdate applies its own.
        rigidbody.freezeRotation = true;
        rigidbody.useGravity = false;
    }
    public void FreezeChar()
    {
        // Blocks input for one second, counted down in FixedUpdate only while the character is
        // grounded.
        cantMove = 1f;
    }
    void FixedUpdate () {
        if (grounded) {
            
            // Calculate how fast we should be moving
            Vector3 targetVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            targetVelocity *= speed;

            if(cantMove>0)
            {
                cantMove-=Time.deltaTime;
                targetVelocity = Vector3.zero;
            }

            if(targetVelocity.x!=0 || targetVelocity.z!=0)
            {
                if(!CharInteraction.Instance.myAnim.GetBool("walking"))
                {
                    CharInteraction.Instance.myAnim.SetBool("walking",true);
                }
            }
            else
            {
                if(CharInteraction.Instance.myAnim.GetBool("walking"))
                {
                    CharInteraction.Instance.myAnim.SetBool("walking",false);
                }

            }

            // Apply a force that attempts to reach our target velocity
            Vector3 velocity = rigidbody.velocity;
            Vector3 velocityChange = (targetVelocity - velocity);
            // A large correction is capped per step; for example a target of 10 against a velocity
            // of -5 gives a change of 15, which is clamped to 10 with the default values.
            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
            velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
            // Vertical velocity is left to gravity and jumping, so steering never cancels a fall
            // or a jump.
            velocityChange.y = 0;
            
            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
 
            // Jump
            if (canJump && Input.GetButton("Jump")) {
                rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
            }
            
            
        }
 

        // We apply gravity manually for more tuning control
        rigidbody.AddForce(new Vector3 (0, -gravity * rigidbody.mass, 0));
 
        // The flag is cleared after each step and set again by OnCollisionStay, so any contact, a
        // wall included, counts as ground for the next step.
        grounded = false;
    }
    void OnCollisionStay ()
    {
        grounded = true;    
    }
 
    /// <summary>
    /// With jumpHeight 2 and gravity 10 this returns sqrt(40), about 6.32 units per second.
    /// </summary>
    float CalculateJumpVerticalSpeed () {
        // From the jump height and gravity we deduce the upwards speed 
        // for the character to reach at the apex.
        return Mathf.Sqrt(2 * jumpHeight * gravity);
    }
}
