using UnityEngine;

/// <summary>
/// Moves the body by its velocity under gravity. While HandleCollisions is on, it stops on top of a
/// BoxCollider2D below it.
/// </summary>
public class CharacterController2d : MonoBehaviour
{
    private const float SkinWidth = .02f;

    public class ControllerState2d
    {
        public bool IsGrounded { get; set; }
    }

    public float Gravity = -25f;
    public float JumpMagnitude = 12f;
    public bool HandleCollisions = true;

    private Vector2 _velocity;
    private BoxCollider2D _boxCollider;

    public ControllerState2d State { get; private set; }
    public Vector2 Velocity { get { return _velocity; } }
    public bool CanJump { get { return State.IsGrounded; } }

    public void Awake()
    {
        State = new ControllerState2d();
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    public void SetForce(Vector2 force)
    {
        _velocity = force;
    }

    public void SetHorizontalForce(float x)
    {
        _velocity.x = x;
    }

    public void Jump()
    {
        _velocity.y = JumpMagnitude;
    }

    // Runs after the scripts that set the velocity in Update.
    public void LateUpdate()
    {
        _velocity.y += Gravity * Time.deltaTime;
        var deltaMovement = _velocity * Time.deltaTime;
        State.IsGrounded = false;

        if (HandleCollisions && deltaMovement.y <= 0)
        {
            // Cast down from just above the bottom of the box, so a body resting on the ground
            // still finds it.
            var rayOrigin = (Vector2)transform.position + _boxCollider.offset + new Vector2(0, SkinWidth - _boxCollider.size.y / 2);
            var hit = Physics2D.Raycast(rayOrigin, -Vector2.up, SkinWidth - deltaMovement.y);
            if (hit)
            {
                deltaMovement.y = SkinWidth - hit.distance;
                _velocity.y = 0;
                State.IsGrounded = true;
            }
        }

        transform.position += (Vector3)deltaMovement;
    }
}
