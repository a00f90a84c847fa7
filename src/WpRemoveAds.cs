/*
 * Shows a paid remove-ads panel when the assigned button texture is tapped. Update opens it, hides
 * seven menu textures and sets the static show flag. OnGUI draws the panel only while show is
 * true, and its Close button restores the textures and clears show.
 */
using UnityEngine;

public class WpRemoveAds : MonoBehaviour {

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
	private string checkNoAds;

	//********************** Function for Start **********************
	void Start() 
	{
		show = false;
		// Read once here; Update compares it with "ad_is_removed" to decide whether the panel may
		// open.
		checkNoAds = PlayerPrefs.GetString("no_advertisement");
	}

	//********************** Function for GUI Rendering **********************
	void OnGUI () 
	{

		GUIStyle guiStyle = new GUIStyle(GUI.skin.box);
		guiStyle.fontSize = 22;

		if (show == true) {
			GUI.Box(new Rect(Screen.width/2-90,200,500,280)," You have to pay certain amount to remove \n advertisements. Click button below to proceed. \n (Internet connection is required) ", guiStyle);

			if (GUI.Button(new Rect(Screen.width/2+50,320,240,40),"Remove Ads",guiStyle)) {
				if (touchSound != null) {
					AudioSource.PlayClipAtPoint(touchSound, transform.position);
				}
				// Starts a Soomla store purchase of this item id; the panel stays open afterwards.
				Soomla.Store.StoreInventory.BuyItem("no_advertisement");
			}
			if (GUI.Button(new Rect(Screen.width/2+270,440,110,30),"Close",guiStyle)) {
				if (touchSound != null)
				{
					AudioSource.PlayClipAtPoint(touchSound, transform.position);
				}
				// Undoes the hiding done in Update, so the menu is usable again once show is
				// cleared.
				world1.enabled=true;
				world2.enabled=true;
				world3.enabled=true;
				removeAds.enabled=true;
				needCoins.enabled=true;
				howToPlay.enabled=true;
				rateUs.enabled=true;
				show=false;
			}	
		}
	}
	
	//********************** Update Function **********************
	
	public void Update () 
	{

		// Only a single-finger touch in its Began phase counts, so a held finger triggers once.
		if (Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				// Opens only if ads are not marked removed and none of the three panels' show
				// flags is set.
				if (guiButton.HitTest(Input.GetTouch(0).position) && checkNoAds != "ad_is_removed" && show == false && WpBuyCoins.show == false && HowToPlay.show == false) {
					if (touchSound != null) {
						AudioSource.PlayClipAtPoint(touchSound, transform.position);
					}
					world1.enabled = false;
					world2.enabled = false;
					world3.enabled = false;
					removeAds.enabled = false;
					needCoins.enabled = false;
					howToPlay.enabled = false;
					rateUs.enabled = false;
					show = true;
				}
			}
		}

		// Escape quits the application whatever the panel state.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}
}
