/*
 * Makes the camera trail the car: each frame it picks an offset from the car's cs direction and
 * eases toward that point with Lerp.
 */
using UnityEngine;

public class camera_tutorial : MonoBehaviour {


    public GameObject Car;
    private Transform Car_T;

    private Transform transform;

    private Vector3 v;

    private float x, y, z;



    private void Start()
    {
        Car_T = Car.transform;
        transform = GetComponent<Transform>();
    }


    private void Update()
    {


        // Forward aims at car + (3, 3, 6); left flips x to -3, right flips z to -6 and back flips
        // both, so each facing puts the camera on its own diagonal.
        if(Car.GetComponent<car>().cs == carstate.forward)
        {
            v.x = Car_T.position.x + 3;
            v.y = Car_T.position.y + 3;
            v.z = Car_T.position.z + 6;

            // A factor of 5 * deltaTime closes that share of the gap per frame, about 0.083 at 60
            // fps, so the camera lags smoothly instead of snapping.
            transform.position = Vector3.Lerp(transform.position, v, 5 * Time.deltaTime);
        }
        else if(Car.GetComponent<car>().cs == carstate.left)
        {
            v.x = Car_T.position.x - 3;
            v.y = Car_T.position.y + 3;
            v.z = Car_T.position.z + 6;

            transform.position = Vector3.Lerp(transform.position, v, 5 * Time.deltaTime);
        }
        else if (Car.GetComponent<car>().cs == carstate.right)
        {
            v.x = Car_T.position.x + 3;
            v.y = Car_T.position.y + 3;
            v.z = Car_T.position.z - 6;

            transform.position = Vector3.Lerp(transform.position, v, 5 * Time.deltaTime);
        }
        else if (Car.GetComponent<car>().cs == carstate.back)
        {
            v.x = Car_T.position.x - 3;
            v.y = Car_T.position.y + 3;
            v.z = Car_T.position.z - 6;

            transform.position = Vector3.Lerp(transform.position,v, 5 * Time.deltaTime);
        }


    }
}
