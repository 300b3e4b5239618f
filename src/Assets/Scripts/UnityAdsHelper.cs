using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UnityAdsHelper : MonoBehaviour {

    private const string android_game_id = "YOUR_ANDROID_GAME_ID";
    private const string ios_game_id = "YOUR_IOS_GAME_ID";
    private const string rewarded_video_id = "rewardedVideo";


    public Sprite bt_double_death;
    private Image spt_render;
    private Button btn;

    void Start()
    {
        Initialize();

        spt_render = gameObject.GetComponent<Image>();
        btn = gameObject.GetComponent<Button>();
    }

    void Initialize()
    {
#if UNITY_IOS
        Advertisement.Initialize(ios_game_id);
#else
        Advertisement.Initialize(android_game_id);
#endif
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady(rewarded_video_id))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(rewarded_video_id, options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PlayerPrefs.SetInt("coin_record", PlayerPrefs.GetInt("coin_record") * 2);
                spt_render.sprite = bt_double_death;
                btn.enabled = false;
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }


}
