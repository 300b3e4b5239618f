/*
 * Keeps one background-music object alive across the intro, garage and map-select scenes, removes
 * it in play or tutorial scenes, and mutes it whenever the stored sound setting is off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class bgm_script : MonoBehaviour {
    static bgm_script instance = null;
    void Awake()
    {
        // The first copy to wake becomes the shared instance; a later copy, such as one in a
        // revisited menu scene, destroys itself so the music does not double.
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        if(SceneManager.GetActiveScene().name == "01_Intro" || SceneManager.GetActiveScene().name == "02_Garage" || SceneManager.GetActiveScene().name == "08_MapSelect")
        {
            DontDestroyOnLoad(this.gameObject);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "05_Playing0" || SceneManager.GetActiveScene().name == "05_Playing1" || SceneManager.GetActiveScene().name == "07_Tutorial")
        {
            Destroy(transform.gameObject);
        }

        // Checked every frame, so toggling sound elsewhere takes effect at once.
        if (PlayerPrefs.GetInt("sound") == (int)SOUNDOFF.SOUND_OFF)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            GetComponent<AudioSource>().volume = 1;
        } 
    }
}
