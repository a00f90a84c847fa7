/*
 * Shows a game-over window with Restart, Home and Rate buttons once Open sets the private show
 * flag, and pressing Escape at any time resets time scale and audio pause and loads scene index 1.
 * Other scripts reach it through the static Instance assigned in Start, so Open must not be called
 * through Instance before this Start has run.
 */
using UnityEngine;

public class PopUpScreen : MonoBehaviour 
{
    public static PopUpScreen Instance { get; set; }

    void Start()
    {
        Instance = this;
    }

    private bool show;
    public string _thisLevel;

    /// <summary>
    /// Computed once when the component is created, from the screen size at that moment, so later
    /// resolution changes do not re-centre the window.
    /// </summary>
    Rect windowRect = new Rect ((Screen.width - 400) / 2, (Screen.height - 400) / 2, 420, 370);
    
    void OnGUI()
    {
        GUIStyle window = new GUIStyle(GUI.skin.window);
        window.fontSize = 34;

        if (show)
        {
            windowRect = GUI.Window(0, windowRect, DialogWindow, "G A M E    O V E R !", window);
        }
    }

    void DialogWindow(int windowID)
    {
        GUIStyle button = new GUIStyle(GUI.skin.button);
        button.fontSize = 32;

        if(GUI.Button(new Rect(5, 55, windowRect.width - 10, 60),"Restart", button))
        {
            // Restart acts only while the game is paused (timeScale zero), and unpauses time and
            // audio before loading so the reloaded scene does not start frozen.
            if(Time.timeScale == 0)
            {
                Time.timeScale = 1;
                AudioListener.pause = false;

                Application.LoadLevel(_thisLevel);
                show = false;
            }
        }


        if(GUI.Button(new Rect(5, 155, windowRect.width - 10, 60),"Home", button))
        {
            // Same rule as Restart, but loads scene index 1 instead of the level named in
            // _thisLevel.
            if(Time.timeScale == 0)
            {
                Time.timeScale = 1;
                AudioListener.pause = false;

                Application.LoadLevel(1);
                show = false;
            }
        }

        if(GUI.Button(new Rect(5, 255, windowRect.width - 10, 60),"Rate this Game", button))
        {
            // Unlike the other buttons this only unpauses audio, leaving time frozen and the
            // window open.
            if(Time.timeScale == 0)
            {
                AudioListener.pause = false;

                Application.OpenURL("market://details?id=com.lormeria.egg");
            }

        }


    }

    public void Open()
    {
        show = true;
    }
    // Update is called once per frame
    void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
            Time.timeScale = 1;
            AudioListener.pause = false;

            Application.LoadLevel(1);
        }

    
	}
}
