/*
 * Declares how an object receives an integer damage amount and an instigator GameObject.
 */
using UnityEngine;

public interface ITakeDamage
{
    void TakeDamage(int damage, GameObject instigator);
}
