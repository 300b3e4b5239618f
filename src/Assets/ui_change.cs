/*
 * Animates an Image by stepping through spt every change_speed seconds, restarting the coroutine
 * after each pass so it loops until spt_change_bool is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_change : MonoBehaviour
{
    public Sprite[] spt;
    public Image spt_render;
    public int length;
    public bool spt_change_bool;
    public float change_speed = 0.3f;

    // Start is called before the first frame update
    void Start()
    {

        spt_change_bool = true;
        spt_render = gameObject.GetComponent<Image>();
        // Zero means use every sprite; a smaller value cycles only the first length entries.
        if (length == 0)
        {
            length = spt.Length;
        }
        StartCoroutine("spt_change");

    }
    // Update is called once per frame
    void Update()
    {
    }

    public void spt_change_func()
    {
        StartCoroutine("spt_change");
    }

    IEnumerator spt_change()
    {

        // Four sprites at 0.3 seconds make a 1.2 second loop; a cleared flag freezes the sprite
        // and ends looping after this pass.
        for (int i = 0; i < length; i++)
        {
            if (spt_change_bool)
            {
                spt_render.sprite = spt[i];
            }
            yield return new WaitForSeconds(change_speed);
        }
        if (spt_change_bool)
        {
            StartCoroutine("spt_change");
        }
    }
}
