/*
 * Cycles an Image through four sprites, 0.2 s each, for as long as it runs. paint_change starts it
 * on the selected paint and stops it on the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class movingcar : MonoBehaviour
{

    public Sprite[] spt;
    public Image spt_render;

    private IEnumerator coroutine;
    private bool Image_bool;

    void Start()
    {
        spt_render = gameObject.GetComponent<Image>();
    }
    void Update()
    {
        
    }
    public void Image_stop_and_start()
    {
        // Stopping the old chain first keeps two loops from driving the same Image. Image_bool
        // also lets a chain that is waiting between frames end at its next check.
        Image_bool = false;
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = null;
        coroutine = spt_change();
        Image_bool = true;
        StartCoroutine(coroutine);
    }
    public void Image_stop()
    {
        Image_bool = false;
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = null;
    }
    private IEnumerator spt_change()
    {
        for (int i = 0; i < 4; i++)
        {
            if (!Image_bool)
            {
                yield break;
            }
            spt_render.sprite = spt[i];
            yield return new WaitForSeconds(0.2f);
        }
        if (Image_bool)
        {
            // Each pass starts a fresh instance and stores its handle, so Image_stop always stops
            // the newest one.
            coroutine = spt_change();
            StartCoroutine(coroutine);
        }
        else
            yield break;
    }
}
