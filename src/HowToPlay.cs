/*
 * Shows a how-to-play box when one finger starts a touch on its button while no other overlay is
 * open, and hides the seven menu textures until Close brings them back. The show flag is static,
 * so it outlives a scene load, which is why Start clears it.
 */
using UnityEngine;

/// <summary>
/// How-to-play overlay; the static show flag lets other panels see whether it is open.
/// </summary>
public class HowToPlay : MonoBehaviour {

    public GUITexture guiButton;
    public AudioClip touchSound;
    public static bool show;
    public GUITexture world1;
    public GUITexture world2;
    public GUITexture world3;
    public GUITexture removeAds;
    public GUITexture needCoins;
    public GUITexture howToPlay;
    public GUITexture rateUs;

    void Start()
    {
        show = false;
    }

    void OnGUI()
    {
        GUIStyle guiStyle = new GUIStyle(GUI.skin.box);
        guiStyle.fontSize = 22;

        if (show)
        {
            // With a 1280-pixel-wide screen the box spans x 550 to 1050 and y 120 to 400, counted
            // from the top.
            GUI.Box(new Rect(Screen.width/2-90,120,500,280)," Touch the arrow buttons to run left or right, \n the jump button to jump \n and the fire button to shoot. ", guiStyle);

            // Close sits at x 910 to 1020 and y 360 to 390, just inside the bottom edge of the
            // box.
            if (GUI.Button(new Rect(Screen.width/2+270,360,110,30),"Close",guiStyle))
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }
                SetMenuTextures(true);
                show = false;
            }
        }
    }

    public void Update()
    {
        // Only the first frame of a lone touch counts, so a finger held down or a second finger
        // does not trigger it again.
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            // Opens only when no overlay is showing.
            if (guiButton.HitTest(Input.GetTouch(0).position) && !show && !WpBuyCoins.show && !WpRemoveAds.show)
            {
                if (touchSound != null)
                {
                    AudioSource.PlayClipAtPoint(touchSound, transform.position);
                }
                // Menu textures are hidden so they don't show through or take taps under the box.
                SetMenuTextures(false);
                show = true;
            }
        }
    }

    private void SetMenuTextures(bool visible)
    {
        world1.enabled = visible;
        world2.enabled = visible;
        world3.enabled = visible;
        removeAds.enabled = visible;
        needCoins.enabled = visible;
        howToPlay.enabled = visible;
        rateUs.enabled = visible;
    }
}
