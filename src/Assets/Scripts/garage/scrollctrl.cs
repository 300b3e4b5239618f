/*
 * Snaps a horizontally scrolled car list to slots spaced distance apart. Start jumps to the saved
 * car_num slot. When a touch ends, Update rounds the content's x to the nearest multiple of
 * -distance and reports the slot to selectcar. Between touches it pins the content to that snapped
 * position. tempx holds the snapped x and equal_temp the last reported slot.
 */
using UnityEngine;

public class scrollctrl : MonoBehaviour
{

    public GameObject content;
    public showcar showcar;
    public selectcar selectcar;

    private float tempx;
    private float tempy;
    private float xpos;
    private int gob;
    private int equal_temp = 0;
    public int distance;

    private RectTransform rt;
    // Use this for initialization 
    void Start()
    {
        rt = content.GetComponent<RectTransform>();
        equal_temp = 0;
        position_set();
    }
    void Update()
    {
        // With no finger down, the content is forced back to tempx every frame. tempy is never
        // assigned, so y stays 0.
        if (Input.touchCount == 0) // Release
        {
            rt.anchoredPosition = new Vector3(tempx, tempy, 0);

        }
        if (Input.touchCount > 0)
        {

            if (Input.GetTouch(0).phase == TouchPhase.Ended) //force aligment.
            {
                // Rounding example with distance 400 and x -620: gob is -1 and tempx is -400. -620
                // % 400 is -220, and adding 200 gives -20. The loop lowers tempx to -800 and
                // stops, and -20 is not positive, so x snaps to -800. With x -500 the offset is
                // 100, which is positive, so tempx goes back up to -400.
                xpos = rt.anchoredPosition.x;
                gob = ((int)xpos / distance);
                tempx = distance * gob;
                xpos = xpos % distance;
                xpos = xpos + distance / 2;

                while (true)
                {
                    tempx = tempx - distance;
                    if (xpos > tempx) break;
                }
                if (xpos > 0)
                {
                    tempx = tempx + distance;
                }

                rt.anchoredPosition = new Vector3(tempx, tempy, 0);

                // Slots 0 to 5 sit at 0, -distance, and so on down to -5 * distance. The flag
                // tells selectcar whether the same slot was landed on again. A snap outside that
                // range reports nothing and keeps equal_temp.
                if (tempx == 0)
                {
                    if (equal_temp == 0)
                        selectcar.select_car(0, true);
                    else
                        selectcar.select_car(0, false);
                    equal_temp = 0;
                }
                else if (tempx == -distance)
                {
                    if (equal_temp == 1)
                        selectcar.select_car(1, true);
                    else
                        selectcar.select_car(1, false);
                    equal_temp = 1;
                }
                else if (tempx == -(distance * 2))
                {
                    if (equal_temp == 2)
                        selectcar.select_car(2, true);
                    else
                        selectcar.select_car(2, false);
                    equal_temp = 2;
                }
                else if (tempx == -(distance * 3))
                {
                    if (equal_temp == 3)
                        selectcar.select_car(3, true);
                    else
                        selectcar.select_car(3, false);
                    equal_temp = 3;
                }
                else if (tempx == -(distance * 4))
                {
                    if (equal_temp == 4)
                        selectcar.select_car(4, true);
                    else
                        selectcar.select_car(4, false);
                    equal_temp = 4;
                }
                else if (tempx == -(distance * 5))
                {
                    if (equal_temp == 5)
                        selectcar.select_car(5, true);
                    else
                        selectcar.select_car(5, false);
                    equal_temp = 5;
                }
            }
        }
    }

    void position_set()
    {
        // tempx starts at 0, so car_num 3 with distance 400 gives -1200. equal_temp is set so that
        // landing on that slot again is reported as a repeat.
        tempx = tempx - (distance * PlayerPrefs.GetInt("car_num"));
        rt.anchoredPosition = new Vector3(tempx, tempy, 0);
        equal_temp = PlayerPrefs.GetInt("car_num");
    }
}
