using UnityEngine;

public class camera : MonoBehaviour
{
    public GameObject Car;
    private Transform Car_T; //car의 트랜스폼 정보를 다룸
    private Transform transform; //카메라의 transform

    private Vector3 v = new Vector3(0, 0, 0); // 카메라가 움직일 좌표값
    //카메라의 y값은 고정, x,z축만 움직이고 추적하는 형태임

    private float x;
    private float y;
    private float z;
    // Start is called before the first frame update
    void Start()
    {
        Car = GameObject.Find("car_" + PlayerPrefs.GetInt("car_num"));                     //car 오브젝트를 참조

        Car_T = Car.transform;                                              //위에서 참조한 Car의 transform 정보를 가져옴

        transform = GetComponent<Transform>();                              //이 스크립트를 적용한 오브젝트(카메라)의 transform 정보를 가져옴

    }
    //카메라의 방향은 차량의 방향을 반영하도록

    // Update is called once per frame
    void Update()
    {
        //차가 y+ 즉 FORWARD 방향일 때,, 카메라는 차량의 x좌표 (현재 위치) +3 / z좌표 (현재위치)+6 으로 이동한다.
        //차량이 x축이나 z축으로 움직이므로, +3 혹은 +6이더라도 결국은 차량을 따라가게 되는 것 (차가 앞으로 가므로 카메라는 등 쪽에서 추적해야 한다)
       

        if (Car.GetComponent<car>().cs == carstate.forward)
        {
            v.x = Car_T.position.x + 3f;
            v.y = Car_T.position.y + 3f;
            v.z = Car_T.position.z + 6f;
            transform.position = Vector3.Lerp(transform.position, v, 5 * Time.deltaTime);

        }
        //차가 x- 즉 LEFT 방향일 때,, 차량은 y+ 방향으로 가고 있으므로, 카메라 x좌표는 등쪽에서 추적해야 하므로 -3,,, 위치를 따라야 하니 z좌표는 +6
        else if (Car.GetComponent<car>().cs == carstate.left)
        {
            v.x = Car_T.position.x - 3f;
            v.y = Car_T.position.y + 3f;
            v.z = Car_T.position.z + 6f;
            transform.position = Vector3.Lerp(transform.position, v, 5 * Time.deltaTime);
        }
        //차가 x+ 즉 Right 방향일 때,, 차량은 y+ 방향으로 가고 있으므로, 카메라 x좌표는 차와 같은 선 상에 있으니 +3,,, 위치를 따라야 하므로 z좌표는 -6
        else if (Car.GetComponent<car>().cs == carstate.right)
        {
            v.x = Car_T.position.x + 3f;
            v.y = Car_T.position.y + 3f;
            v.z = Car_T.position.z - 6f;
            transform.position = Vector3.Lerp(transform.position, v, 5 * Time.deltaTime);
        }
        //차가 y-인 경우
        else if (Car.GetComponent<car>().cs == carstate.back)
        {
            v.x = Car_T.position.x - 3f;
            v.y = Car_T.position.y + 3f;
            v.z = Car_T.position.z - 6f;
            transform.position = Vector3.Lerp(transform.position, v, 5 * Time.deltaTime);
        }
        
    }
}
