using UnityEngine;

/// <summary>
/// A pooled shot. It flies straight until it meets a collider or its time to live runs out, and then
/// switches itself off so the pool can fire it again.
/// </summary>
public class SimpleProjectile : Projectile
{
    public int Damage = 10;
    public float Speed = 15f;
    public float TimeToLive = 2f;

    private float _timeLeft;

    public void activate(Transform location)
    {
        transform.position = location.position;
        _timeLeft = TimeToLive;
    }

    public void Update()
    {
        if ((_timeLeft -= Time.deltaTime) <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        var deltaMovement = (Direction * Speed + InitialVelocity) * Time.deltaTime;
        var hit = Physics2D.Raycast(transform.position, deltaMovement, deltaMovement.magnitude);
        if (hit)
        {
            transform.position = hit.point;
            var takeDamage = hit.collider.GetComponent<ITakeDamage>();
            if (takeDamage != null)
                takeDamage.TakeDamage(Damage, gameObject);
            gameObject.SetActive(false);
            return;
        }

        transform.position += (Vector3)deltaMovement;
    }
}
