using UnityEngine;
using UnityEngine.SceneManagement;

/*  부드럽게 감속되는 자동차 이미지를 그리기 위한 스크립트  */

public class car_animation : MonoBehaviour
{
    private GameObject Car;             //차량
    private car car;                    //차량 속도 갖고오기
    private Animator animator;          //car부모 오브젝트 포지션을 애니메이션화
    private Transform transform;        //car부모 오브젝트 포지션
    private Transform car_t;            //car오브젝트 포지션
    private SpriteRenderer sprite_render;       //차량 이미지

    public RuntimeAnimatorController[] car_animator;    //런타임시 애니메이션 리소스 변경
    public Sprite[] car_spt;                            //이미지 리소스 갈아끼우기 

    private void Awake()
    {
        animator = GetComponent<Animator>();
        transform = GetComponent<Transform>();
        Car = GameObject.Find("car_" + PlayerPrefs.GetInt("car_num"));
        car_t = Car.GetComponent<Transform>();
        car = Car.GetComponent<car>();
        sprite_render = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, car_t.position,car.Speed);

        //각 상태에 도달하면 차량 이미지를 변경시킴
        if (car.cs == carstate.forward)
        {
            animator.SetInteger("direction", 0);
        }
        else if (car.cs == carstate.right)
        {
            animator.SetInteger("direction", 1);
        }
        else if (car.cs == carstate.back)
        {
            animator.SetInteger("direction", 2);
        }
        else if (car.cs == carstate.left)
        {
            animator.SetInteger("direction", 3);
        }
        else if (car.cs == carstate.death)
        {
            animator.SetInteger("direction", 4);
        }
    }

    public void speeddown_anim()
    {
        sprite_render.color = new Color(1f, 1f, 1f, 160f / 255f);       //차량 이미지 색 변경
    }
}
