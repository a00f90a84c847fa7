/*
 * Declares a callback that receives the checkpoint and the player of a respawn.
 */
using UnityEngine;


public interface IPlayerSpawnListener
{
    void OnPlayerRespawnInThisCheckPoint(Checkpoint checkpoint, Player player);
}
