/*
 * Plays a one-shot sprite animation on a UI Image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class hyperbooster_effect : MonoBehaviour
{
    public Sprite[] spt;

    Image spt_render;
    float change_speed = 0.3f;
    // Start is called before the first frame update
    void Start()
    {
        // hyperbooster_effect_start uses spt_render, so it must not be called before Start has
        // run.
        spt_render = gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void hyperbooster_effect_start()
    {
        spt_render.enabled = true;
        StartCoroutine(spt_change());
    }
    /// <summary>
    /// Each sprite is shown for change_speed seconds, so with 4 sprites the effect lasts 1.2
    /// seconds. An empty array hides the Image at once.
    /// </summary>
    private IEnumerator spt_change()
    {
        for(int i=0; i< spt.Length; i++)
        {
            spt_render.sprite = spt[i];
            yield return new WaitForSeconds(change_speed);
        }
        spt_render.enabled = false;
    }
}
