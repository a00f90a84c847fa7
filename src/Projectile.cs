using UnityEngine;

/// <summary>
/// Base of the game's shots: the direction it is fired in and the shooter's velocity it carries.
/// </summary>
public abstract class Projectile : MonoBehaviour
{
    public Vector2 Direction { get; private set; }
    public Vector2 InitialVelocity { get; private set; }

    public void Initialize(Vector2 direction, Vector2 initialVelocity)
    {
        Direction = direction;
        InitialVelocity = initialVelocity;
    }
}
