/*
 * Runs a coin-shop panel: tapping the assigned texture hides the world, remove-ads, coins,
 * how-to-play and rate textures and sets the static show flag, and OnGUI then draws four purchase
 * buttons that pass item ids to StoreInventory.BuyItem, plus Close. Close re-enables those
 * textures, keeping remove-ads hidden when the stored no_advertisement preference equals
 * ad_is_removed, clears show and loads scene index 1. Other menu scripts read the static show flag
 * to ignore taps while the panel is open.
 */
using UnityEngine;
using Soomla.Store;

public class WpBuyCoins : MonoBehaviour 
{
    public GUITexture guiButton;
    public AudioClip touchSound;
    /// <summary>
    /// Static, so one flag is shared by every instance and by other scripts; Start resets it to
    /// false.
    /// </summary>
    public static bool show;
    public WpRemoveAds WpRemoveAds;
    public GUITexture world1;
    public GUITexture world2;
    public GUITexture world3;
    public GUITexture removeAds;
    public GUITexture needCoins;
    public GUITexture howToPlay;
    public GUITexture rateUs;
    private string checkNoAds;
    
    void Start () 
    {
        show = false;
        // Read once in Start, so a value stored later in the same scene is not seen by Close.
        checkNoAds = PlayerPrefs.GetString("no_advertisement");
    }

    void OnGUI()
    {
        GUIStyle boxMessage = new GUIStyle(GUI.skin.box);
        boxMessage.fontSize = 24;
        GUIStyle boxMessage2 = new GUIStyle(GUI.skin.box);
        boxMessage2.fontSize = 18;
        GUIStyle labelMessage = new GUIStyle(GUI.skin.label);
        labelMessage.fontSize = 18;


        // Nothing is drawn or clickable while show is false.
        if (show)
        {
            GUI.Box(new Rect (Screen.width/2 + 60 , 20, 380, 460), "INTERNET CONNECTION IS REQUIRED! ", boxMessage2);


            if (GUI.Button(new Rect (Screen.width / 2 + 124, 80, 250, 40), "Buy 1,500 Coins", boxMessage)) 
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }
                // Only requests the purchase by item id; this script neither adds coins nor closes
                // the panel afterwards.
                StoreInventory.BuyItem("1500_gold_coins");
            }

            if (GUI.Button(new Rect (Screen.width / 2 + 124, 160, 250, 40), "Buy 3,200 Coins", boxMessage)) 
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }
                StoreInventory.BuyItem("3200_gold_coins");
            }

            if (GUI.Button(new Rect (Screen.width / 2 + 124, 240, 250, 40), "Buy 5,200 Coins", boxMessage)) 
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }
                StoreInventory.BuyItem("5200_gold_coins");
            }

            if (GUI.Button(new Rect (Screen.width / 2 + 124, 320, 250, 40), "Buy 7,000 Coins", boxMessage)) 
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }
                StoreInventory.BuyItem("7000_gold_coins");
            }

            if (GUI.Button(new Rect (Screen.width / 2 + 320, 420, 110, 40), "Close", boxMessage)) 
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }

                world1.enabled = true;
                world2.enabled = true;
                world3.enabled = true;  
                
                // Keeps remove-ads hidden after closing when the preference shows ads were already
                // removed.
                if (checkNoAds == "ad_is_removed")
                {
                    removeAds.enabled = false;
                } 
                else 
                {
                    removeAds.enabled = true;
                }
                
                needCoins.enabled = true;
                howToPlay.enabled = true;
                rateUs.enabled = true;
                show = false;
                Application.LoadLevel(1);
            }     
        }
    }

    public void Update()
    {
        // Taps are ignored while this panel or the remove-ads panel is open, so a tap on the
        // button behind the panel cannot reopen it.
        if (Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Began))
        {
            if (guiButton.HitTest(Input.GetTouch(0).position) && !show && !WpRemoveAds.show)
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }
                
                world1.enabled = false;
                world2.enabled = false;
                world3.enabled = false;
                if (removeAds.enabled)
                {
                    removeAds.enabled = false;                    
                }
                needCoins.enabled = false;
                howToPlay.enabled = false;
                rateUs.enabled = false;
                show = true;
            }
        }       
    }
}
