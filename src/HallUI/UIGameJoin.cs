using UnityEngine;

/// <summary>
/// 游戏加载界面: added at run time to the Game_Join object (NetWServer.LoadGameScene), so its widgets
/// are found by child path; the hall and the games report the load progress here.
/// </summary>
public class UIGameJoin : MonoBehaviour
{
    public static UIGameJoin Instance;

    UISlider UISlider_Progress;
    UILabel UILbl_Progress;

    void Awake()
    {
        Instance = this;
        Transform t = transform.FindChild("Slider_Progress");
        if (t)
        {
            UISlider_Progress = t.GetComponent<UISlider>();
        }
        t = transform.FindChild("Label_Progress");
        if (t)
        {
            UILbl_Progress = t.GetComponent<UILabel>();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 更新加载进度
    /// </summary>
    public void UpdateLoadProgress(int current, float total)
    {
        float progress = total > 0 ? Mathf.Clamp01(current / total) : 0;
        if (UISlider_Progress)
        {
            UISlider_Progress.value = progress;
        }
        if (UILbl_Progress)
        {
            UILbl_Progress.text = "正在加载游戏" + (int)(progress * 100) + "%";
        }
    }
}
