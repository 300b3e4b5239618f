using UnityEngine;
using UnityEngine.UI;

public class select_rank_object : MonoBehaviour
{
    public GameObject map_background;
    public Sprite[] map_background_image;
    private Image map_background_render;

    public GameObject[] rank_object;

    private void Start()
    {
        map_background_render = map_background.gameObject.GetComponent<Image>();

        Invoke("select_first_map", 2);
    }

    private void Update()
    {
        
    }

    public void select_map(int num)       //0 1      num - 활성화 시킬 인덱스 / 스코어와 차종을 순차적으로 활성화 
    {
        for (int i = 0; i < rank_object.Length; i++)                //차량에 해당하는 부분만 활성화 (0 : SCORE / 1 : CAR) 인덱스를 활성화 시키고 나머지는 비활성화
        {
            if (i == num)
            {
                rank_object[i].gameObject.SetActive(true);
            }
            else
            {
                rank_object[i].gameObject.SetActive(false);
            }
        }

        map_background_render.sprite = map_background_image[num];
    }

    void select_first_map()       //처음 열 때 0번 맵 활성화
    {
        select_map(0);
    }
}
