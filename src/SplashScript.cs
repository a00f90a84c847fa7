using UnityEngine;
using System.Collections;

public class SplashScript : MonoBehaviour {

    // Use this for initialization
    void Start () 
	{
        
        AdTapsy.StartSessionAndroid("YOUR_ADTAPSY_APP_ID");

    }
	
	// Update is called once per frame
	void Update () 
	{
        GoToNextLevel ();

    }

    public void GoToNextLevel()
    {
        StartCoroutine(GoToNextLevelCo());        
    }

    /// <summary>
    /// Loads by scene name, so "SelectWorld" must be in the build's scene list.
    /// </summary>
    IEnumerator GoToNextLevelCo () 
    {
        yield return new WaitForSeconds(4);
        Application.LoadLevel("SelectWorld");
    }
}
