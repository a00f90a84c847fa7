using System.Collections;
using UnityEngine;

/// <summary>
/// One a level: kills the player and respawns it at the checkpoint while it has lives left, and
/// otherwise pauses the game and opens the game-over dialog.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance { get; private set; }

    public Player Player;
    public Checkpoint Checkpoint;
    public AudioSource bgMusic;
    public float RespawnDelay = 2f;

    public void Awake()
    {
        Instance = this;
    }

    public void KillPlayer()
    {
        StartCoroutine(KillPlayerCo());
    }

    private IEnumerator KillPlayerCo()
    {
        Player.Kill();
        bgMusic.enabled = false;

        if (Player.Life <= 0)
        {
            Time.timeScale = 0;
            AudioListener.pause = true;
            PopUpScreen.Instance.Open();
            yield break;
        }

        yield return new WaitForSeconds(RespawnDelay);
        Checkpoint.SpawnPlayer(Player);
    }
}
