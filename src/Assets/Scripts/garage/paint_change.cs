/*
 * Handles paint selection for the garage cars. paintnum_change saves the chosen paint per car and
 * shows only that paint's animated image. paint_on and paint_off swap the button's sprite and
 * enable or disable the button.
 */
using UnityEngine;
using UnityEngine.UI;


public class paint_change : MonoBehaviour
{
    public Sprite[] paints_spt;


    private movingcar movingcar;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void paintnum_change(int num)
    {
        GameObject obj;
        // The argument packs car and paint as car * 10 + paint, so 23 is car 2, paint 3.
        int carnum = num / 10;
        num -= 10 * (num / 10);
        int paintnum = num;

        PlayerPrefs.SetInt(carnum + "_paint_num", paintnum);


        for (int i = 0; i < 4; i++)
        {
            // Expects scene objects named car<car>_0 to car<car>_3, each with an Image and a
            // movingcar. GameObject.Find returns null for a missing name, and the call then
            // throws.
            obj = GameObject.Find("car" + carnum + "_" + i).gameObject;
            if (i == paintnum)
            {
                obj.GetComponent<Image>().enabled = true;
                obj.gameObject.GetComponent<movingcar>().Image_stop_and_start();
            }
            else
            {
                obj.gameObject.GetComponent<Image>().enabled = false;
                obj.gameObject.GetComponent<movingcar>().Image_stop();
            }
        }
    }
    public void paint_on()
    {
        gameObject.GetComponent<Image>().sprite = paints_spt[1];
        gameObject.GetComponent<Button>().enabled = true;
    }
    public void paint_off()
    {
        gameObject.GetComponent<Image>().sprite = paints_spt[0];
        gameObject.GetComponent<Button>().enabled = false;
    }
}
