/*
 * Runs the map selection screen. Start resets the choice to map 0 and caches the Image of each map
 * button and of the background. select_map saves map_num and updates the name labels, button
 * sprites and background. scene_move fades out and loads the playing scene for the chosen map.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class mapselect : MonoBehaviour
{
    public Text map_name_korea;
    public Text map_name_english;

    public int map_num;

    public Sprite[] map_image;

    public Sprite[] map_background_image;

    public GameObject[] map_btn;

    private Image[] map_btn_render;

    public GameObject map_background;

    private Image map_background_render;

    public string SceneName = "05_Playing";



    public GameObject tutorial_obj;

    public GameObject guest_object;

    public GameObject fadeout;

    public GameObject loading_text;

    void Start()
    {
        


        // The tutorial sets tutorial_first to 1, so this object appears only while that flag is
        // still 0.
        if (PlayerPrefs.GetInt("tutorial_first") == 0)
        {
            guest_object.gameObject.SetActive(true);
        }


        map_name_korea.text = "발산마을";
        map_name_english.text = "BALSAN VILLAGE";

        map_num = 0;
        // Saved at once so the next scene reads map 0 even if no map button is pressed.
        PlayerPrefs.SetInt("map_num", map_num);

        map_btn_render = new Image[map_btn.Length];
        for(int i =0; i < map_btn.Length; i++)
        {
            map_btn_render[i] = map_btn[i].gameObject.GetComponent<Image>();
        }

        map_background_render = map_background.gameObject.GetComponent<Image>();
    }

    private void Update()
    {

    }

    public void scene_move()
    {
        fadeout.gameObject.SetActive(true);
        // The 1.5 s delay gives the fade-out time to play before the scene loads.
        Invoke("load_scene", 1.5f);
    }

    void load_scene()
    {
        
        
        loading_text.gameObject.SetActive(true);
        // The map index is appended to the scene name; e.g. map 1 with the default SceneName loads
        // 05_Playing1.
        SceneManager.LoadScene(SceneName + map_num);
        
    }


    public void select_map(int num)
    {
        map_num = num;

        PlayerPrefs.SetInt("map_num", num);

        if (map_num == (int)Map.map0)
        {
            map_name_korea.text = "발산마을";
            map_name_english.text = "BALSAN VILLAGE";
        }
        else if (map_num == (int)Map.map1)
        {
            map_name_korea.text = "한국";
            map_name_english.text = "KOREA";
        }

        // map_image holds two sprites per map, the selected one at i*2 and the unselected one at
        // i*2+1; e.g. selecting map 1 with two buttons gives button 0 sprite 1 and button 1 sprite
        // 2.
        for (int i =0; i< map_btn.Length; i++)
        {
            if (i == map_num)
            {
                map_btn_render[i].sprite = map_image[i * 2];
            }
            else
            {
                map_btn_render[i].sprite = map_image[i * 2 + 1];
            }
        }

        // The background array is indexed by map number directly.
        map_background_render.sprite = map_background_image[map_num];


    }

    public void tutorial_obj_ctrl(bool temp)
    {
        tutorial_obj.gameObject.SetActive(temp);
    }
}
