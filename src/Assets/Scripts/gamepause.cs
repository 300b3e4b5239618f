/*
 * Pauses and resumes a race by switching off the selected car's controller, its Animator, the game
 * manager and the camera script while showing the pause UI; continue_ hides the UI and switches
 * them back on. Awake finds the car objects from the saved "car_num" preference, and on Android
 * the Escape key calls pause.
 */
using UnityEngine;

public class gamepause : MonoBehaviour
{
    public GameObject car;
    public GameObject UI_pause;
    public GameObject maincamera;
    public GameObject caranim;

    /// <summary>
    /// Read from the object named "car", the same game manager that playing_intro enables.
    /// </summary>
    gamemanager gm;

    void Awake()
    {
        car = GameObject.Find("car_" + PlayerPrefs.GetInt("car_num"));
        caranim = GameObject.Find("car_" + PlayerPrefs.GetInt("car_num") + "_animation");
        gm = GameObject.Find("car").GetComponent<gamemanager>();
    }
    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            pause();
        }
    }
    public void pause()
    {
        car.GetComponent<car>().enabled = false;
        caranim.GetComponent<Animator>().enabled = false;
        gm.enabled = false;
        maincamera.GetComponent<camera>().enabled = false;
        UI_pause.gameObject.SetActive(true);
    }
    public void continue_()
    {
        UI_pause.gameObject.SetActive(false);
        car.GetComponent<car>().enabled = true;
        caranim.GetComponent<Animator>().enabled = true;
        gm.enabled = true;
        maincamera.GetComponent<camera>().enabled = true;
    }
}
