/*
 * Toggles the stored "sound" preference from a button and swaps the button's sprite to match:
 * index 0 while the value is 0, index 1 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class sound_on_off : MonoBehaviour {
    public GameObject sound_btn;
    public Sprite[] sound_spt;
    Image sound_render;

    // Start is called before the first frame update
    void Start () {
        sound_render = sound_btn.GetComponent<Image> ();
        if (PlayerPrefs.GetInt ("sound") == 0) {

            sound_render.sprite = sound_spt[0];
        } else {

            sound_render.sprite = sound_spt[1];
        }

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// A value of 0 becomes SOUND_OFF, and any other value goes back to 0; the volume scripts
    /// compare against SOUND_OFF every frame.
    /// </summary>
    public void sound_btn_ctrl () {
        if (PlayerPrefs.GetInt ("sound") == 0) {
            PlayerPrefs.SetInt ("sound", (int)SOUNDOFF.SOUND_OFF);
            sound_render.sprite = sound_spt[1];
        } else {
            PlayerPrefs.SetInt ("sound", 0);
            sound_render.sprite = sound_spt[0];
        }
    }
}
