/*
 * On Android, Escape toggles the UI_quit panel, with ui_on tracking its state; quit_ exits the app
 * and UIquit_off closes the panel from a button.
 */
using UnityEngine;

public class quit_on : MonoBehaviour
{
    public GameObject UI_quit;
    bool ui_on;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!ui_on)
                {
                    UI_quit.gameObject.SetActive(true);
                    ui_on = true;
                }
                else
                {
                    UI_quit.gameObject.SetActive(false);
                    ui_on = false;
                }
            }
        }


    }

    public void quit_()
    {
        Application.Quit();
    }

    /// <summary>
    /// Resetting ui_on keeps it in step with the panel, so the next Escape opens it again instead
    /// of trying to hide it.
    /// </summary>
    public void UIquit_off()
    {
        UI_quit.gameObject.SetActive(false);
        ui_on = false;
    }


}
