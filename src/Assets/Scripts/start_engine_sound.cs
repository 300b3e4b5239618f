using UnityEngine;

public class start_engine_sound : MonoBehaviour
{
    public AudioClip[] car_sound;
    public float sound_volume = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("play_sound", 0.3f);
        if (PlayerPrefs.GetInt("sound") == (int)SOUNDOFF.SOUND_OFF)
        {
            GetComponent<AudioSource>().volume = 0;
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
    public void play_sound()
    {
        GetComponent<AudioSource>().PlayOneShot(car_sound[PlayerPrefs.GetInt("car_num")]);
    }
}
