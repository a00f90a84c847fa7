/*
 * On a single-finger tap that begins on the assigned texture, plays an optional sound and opens
 * the store page, but only while the coin, how-to-play and remove-ads panels are all closed.
 * Escape loads scene index 1.
 */
using UnityEngine;
using Soomla.Store;

public class WpRateUs : MonoBehaviour 
{
    public GUITexture guiButton;
    public AudioClip touchSound;
    public static bool show;
    public GUITexture world1;
    public GUITexture world2;
    public GUITexture world3;
    public GUITexture removeAds;
    public GUITexture needCoins;
    public GUITexture rateUs;
    
    void Start () 
    {
    }

    public void Update()
    {
        if (Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Began))
        {
            // Reads the other panels' static show flags so a tap landing on this button behind an
            // open panel is ignored.
            if (guiButton.HitTest(Input.GetTouch(0).position) && !WpBuyCoins.show && !HowToPlay.show && !WpRemoveAds.show)
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }               

                Application.OpenURL("market://details?id=com.lormeria.egg");
            }
        } 
        
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel(1);
        }
    }
}
