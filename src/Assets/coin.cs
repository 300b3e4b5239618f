using UnityEngine;

public class coin : MonoBehaviour //재화를 담당하는 script
{
    public GameObject[] co;                 //재화 오브젝트

    private Animator animator;              

    public int create_coin_count = 10;      //생성시킬 코인의 개수

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();            //애니메이션 적용

        if (co.Length > 0)
        {
            // Picks with replacement, so duplicates leave fewer than create_coin_count coins newly
            // shown.
            for (int i = 0; i < create_coin_count; i++)
            {
                co[Random.Range(0, co.Length)].gameObject.SetActive(true);  //배열 인덱스 0~19 중에 하나 랜덤으로 생성시켜 코인을 차에 다 담을 수 있게 변경
            }
        }

        if (PlayerPrefs.GetInt("sound") == (int)SOUNDOFF.SOUND_OFF)
        {
            GetComponent<AudioSource>().volume = 0.0f;
        }
        else
        {
            GetComponent<AudioSource>().volume = 0.6f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void coin_create()
    {
        // Same random pick with replacement, five times.
        for (int i = 0; i < 5; i++)
        {
            co[Random.Range(0, co.Length)].gameObject.SetActive(true);  //배열 인덱스 0~19 중에 하나 랜덤으로 생성시켜 코인을 차에 다 담을 수 있게 변경
        }
    }

    private void OnTriggerEnter(Collider other)             //car가 coin에 들어오면 사라지고 코인 획득량 증가
    {
        if (other.CompareTag("car"))
        {
            GetComponent<AudioSource>().Play();
            animator.SetBool("delete", true);               //coin 파괴 애니메이션 작동
            transform.Translate(0, 0.3f, 0, Space.Self);    //처리된 값에 따라 y축 0.3f 이동
            GetComponent<CapsuleCollider>().enabled = false;//코인과 충돌되지 않도록 콜라이더 비활성화
            // The 0.2 s delay lets the delete animation start before removal.
            Invoke("destroycoin", 0.2f);                    //0.2f 초 후에 destroycoin 함수 호출
        }
    }

    void destroycoin()
    {
        // Destroy takes effect after the current frame, so the next line still reaches the
        // renderer.
        Destroy(gameObject);                                //게임 오브젝트 파괴(coin 파괴)
        GetComponent<SpriteRenderer>().enabled = false;     //spriterenderer를 비활성화 시킴 : 이중 쓰레기값 파괴
    }
}
