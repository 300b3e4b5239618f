/*
 * Plays its audio when the object is clicked, muted while the sound setting is SOUND_OFF and
 * otherwise at the public sound_volume.
 */
using UnityEngine;

public class soundplay : MonoBehaviour {
    public float sound_volume;
    // Update is called once per frame
    void Update () {
        if (PlayerPrefs.GetInt("sound") == (int)SOUNDOFF.SOUND_OFF)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            GetComponent<AudioSource>().volume = sound_volume;
        }
    }
    public void OnMouseDown()
    {
        GetComponent<AudioSource>().Play();
    }

}
