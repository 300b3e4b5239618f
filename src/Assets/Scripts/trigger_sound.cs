/*
 * Plays this object's AudioSource when a collider tagged "car" enters its trigger, muted or set to
 * sound_volume according to the saved sound setting. hyper_arrow_change steps the speed-up arrow's
 * sprite through images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class trigger_sound : MonoBehaviour
{
    AudioSource audio_;
    public float sound_volume;
    public Sprite[] images;
    public GameObject speedup_arrow;
    public SpriteRenderer sprite_this;

    // Start is called before the first frame update
    void Start()
    {
        audio_ = GetComponent<AudioSource>();
        sprite_this = speedup_arrow.GetComponent<SpriteRenderer>();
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
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("car"))
        {
            audio_.Play();
        }
            
    }
    /// <summary>
    /// Each step waits 0.05 s, shows images[temp], then starts itself again with temp+1. Starting
    /// with count 2 and temp 0 shows images 0, 1 and 2 about 0.05 s apart, and stops once temp
    /// passes count or images[temp] is null.
    /// </summary>
    public IEnumerator hyper_arrow_change(int count, int temp)
    {
        if (images[temp] == null)
            yield break;
        yield return new WaitForSeconds(0.05f);
        if (count >= temp)
        {
            sprite_this.sprite = images[temp];
            StartCoroutine(hyper_arrow_change(count, ++temp));
        }
    }
}
