using UnityEngine;

public class car_driftsound : MonoBehaviour
{
    private AudioSource audio_;
    public AudioClip driftsound;
    public float sound_volume = 0.4f;

    // Start is called before the first frame update
    void Start()
    {
        audio_ = GetComponent<AudioSource>();
        audio_.playOnAwake = false;
        // Only the SOUND_OFF value mutes. Any other stored value, including an unset 0 if that
        // differs, uses sound_volume.
        if (PlayerPrefs.GetInt("sound") == (int)SOUNDOFF.SOUND_OFF)
        {
            GetComponent<AudioSource>().volume = 0.0f;
        }
        else
        {
            GetComponent<AudioSource>().volume = sound_volume;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void drift_sound()
    {
        audio_.PlayOneShot(driftsound);
    }
}
