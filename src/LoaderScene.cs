using UnityEngine;
public class LoaderScene : MonoBehaviour
{
    /// <summary>
    /// Drops by the frame time in every Update; the switch to Hall waits until it is at or below
    /// zero, and a background press zeroes it.
    /// </summary>
    float LoadLevelTime;
    public UIButton UIBtn_Background;

    AsyncOperation async;
    /// <summary>
    /// Keeps the Hall load and the music from starting more than once.
    /// </summary>
    bool IsLoadGame = false;

    //background

    public UITexture BGTex;

    void Start()
    {
        
        Debug.Log("Loading scene complete  time:" + Time.realtimeSinceStartup);
        
    }

    void OnBtnBackgroundPress()
    {
        LoadLevelTime = 0.0f;
    }
    void Update()
    {
        LoadLevelTime -= Time.deltaTime;

        if (Input.GetKey(KeyCode.Escape)) //玩家按手机返回键就退出游戏
        {
            Debug.Log("退出游戏！");

            Application.Quit();
        }
        if (LoadLevelTime <= 0.0f && async != null && async.progress >= 1 && Loading.Instance.HasLoadHallFinish == true)
        {

            Debug.Log("跳转场景 Hall");
            // Cleared before Destroy so the shared flag starts false on the next load.
            Loading.Instance.HasLoadHallFinish = false;
            
            Destroy(this.gameObject);
        }

        // Starts the load only when neither update flag is set and IsLoadingConfig is true.
        if (Loading.Instance.IsNeedResUpdate == false && Loading.Instance.IsMustUpdate == false && Loading.Instance.IsLoadingConfig == true && !IsLoadGame)
        {
            IsLoadGame = true;
            StartCoroutine(Loading.Instance.PlayBGMusic(GameSet.BGMusicVolume));
            // The additive load keeps this loader alive until the check above destroys it.
            async = Application.LoadLevelAdditiveAsync("Hall");


        }

    }


    void DestroyGameOject()
    {
        Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();

    }

}
