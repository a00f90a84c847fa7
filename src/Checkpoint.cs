using UnityEngine;

/// <summary>
/// A respawn point; the objects placed under it that listen are told when the player comes back here.
/// </summary>
public class Checkpoint : MonoBehaviour
{
    public void SpawnPlayer(Player player)
    {
        player.RespawnAt(transform);

        foreach (var listener in GetComponentsInChildren<IPlayerSpawnListener>())
            listener.OnPlayerRespawnInThisCheckPoint(this, player);
    }
}
