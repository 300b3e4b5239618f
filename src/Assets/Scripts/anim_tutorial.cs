/*
 * Keeps a tutorial sprite on the car and sets its facing each frame: Start caches the car's
 * transform and car component, and Update moves toward the car and maps its cs state to the
 * animator's direction.
 */
using UnityEngine;

public class anim_tutorial : MonoBehaviour {

    public GameObject Car;

    private car car;
    private Animator animator;
    private Transform transform;

    private Transform car_t;


    void Start()
    {
        animator = GetComponent<Animator>();
        transform = GetComponent<Transform>();
        car_t = Car.GetComponent<Transform>();
        this.car = Car.GetComponent<car>();
    }


    private void Update()
    {
        // maxDistanceDelta is car.Speed as is, not scaled by Time.deltaTime, so each frame moves
        // at most Speed units.
        transform.position = Vector3.MoveTowards(transform.position, car_t.position, this.car.Speed);

        // forward, right, back and left map to direction values 0, 1, 2 and 3.
        if(this.car.cs == carstate.forward)
        {
            animator.SetInteger("direction", 0);
        }
        else if(this.car.cs == carstate.right)
        {
            animator.SetInteger("direction", 1);
        }
        else if (this.car.cs == carstate.back)
        {
            animator.SetInteger("direction", 2);
        }
        else if(this.car.cs == carstate.left)
        {
            animator.SetInteger("direction", 3);
        }
    }
}
