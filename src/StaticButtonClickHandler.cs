/*
 * On a single-finger touch that starts on the assigned GUI texture, plays an optional sound and
 * loads SceneToLoad after 0.4 seconds, unless the static show flags of WpRemoveAds or WpBuyCoins
 * report an open panel. Escape loads scene index 1.
 */
using UnityEngine;
using System.Collections;

public class StaticButtonClickHandler : MonoBehaviour 
{   
	public GUITexture guiButton;
	public string SceneToLoad;
    public AudioClip touchSound;

    public void Update()
    {
        // Only the Began phase counts, so a held finger triggers once.
        if (Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Began)) 
        {
            if (guiButton.HitTest(Input.GetTouch(0).position) && !WpRemoveAds.show && !WpBuyCoins.show)
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }
				waitLoadScene();
            }
		}
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel(1);
        }
    }

	public void waitLoadScene()
    {
        StartCoroutine(waitLoadSceneCo());        
    }

	IEnumerator waitLoadSceneCo () 
    {
        yield return new WaitForSeconds(0.4f);
		Application.LoadLevel(SceneToLoad);
    }

}
