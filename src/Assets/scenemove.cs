/*
 * Loads scenes for UI events; finish_home, mapselect_secnemove and playing_menu branch on the
 * PlayerPrefs guest flag, which reads 0 when unset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class scenemove : MonoBehaviour {

    public string SceneName;
    public GameObject fadeout;
    public GameObject go_tutorial;
    
    // Update is called once per frame
    void Update () {


    }

    public void OnMouseDown () {
        SceneManager.LoadScene (SceneName);
    }

    public void finish_retry()
    {
        // Appends the stored map index to SceneName, e.g. "Stage" with map_num 1 loads "Stage1";
        // an unset map_num gives "Stage0".
        SceneManager.LoadScene(SceneName + PlayerPrefs.GetInt("map_num"));
    }

    public void fadeout_()
    {
        fadeout.SetActive(true);
    }

    public void finish_home()
    {
        // Guest 0 goes to the garage; any other value returns to SceneName.
        if (PlayerPrefs.GetInt("guest") == 0)
            SceneManager.LoadScene("02_Garage");
        else
            SceneManager.LoadScene(SceneName);
    }
    public void mapselect_secnemove()
    {
        if (PlayerPrefs.GetInt("guest") == 0)
            SceneManager.LoadScene(SceneName);
        else
            SceneManager.LoadScene("01_Intro");
    }
    public void playing_menu()
    {
        if(PlayerPrefs.GetInt("guest") == 0)
            SceneManager.LoadScene("02_Garage");
        else
            SceneManager.LoadScene(SceneName);
    }

}
