/*
 * Lucky-draw coordinator that sends the config and draw requests to the lobby server and receives
 * both replies in HandleHallCJ. A config reply stores the prize list and, when a draw is
 * available, either updates the open wheel or loads the wheel from an asset bundle. A draw reply
 * goes to the wheel, or closes it on failure. RewardInfoList and IsCreatingCJ carry state across
 * the asynchronous load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 大厅抽奖管理: asks the lobby server for the wheel and for a draw, opens the wheel (UIHallCJ)
/// when a draw is available and passes the replies to it.
/// </summary>
public class UIHallCJMgr : MonoBehaviour
{
    static UIHallCJMgr myInstance;

    public static UIHallCJMgr Instance
    {
        get
        {
            // Lazy lookup: reuses an instance already in the scene, or else creates a new
            // GameObject holding one.
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(UIHallCJMgr)) as UIHallCJMgr;
                if (myInstance == null)
                {
                    myInstance = new GameObject("UIHallCJMgr").AddComponent<UIHallCJMgr>();
                }
            }
            return myInstance;
        }
    }

    UIHallCJ HallCJ;
    List<TagDWRouletteInfo> RewardInfoList = new List<TagDWRouletteInfo>();
    bool IsCreatingCJ = false;

    /// <summary>
    /// 请求转盘配置
    /// </summary>
    public void ResquestCJConfig()
    {
        NetZServer.Instance.ZServerSocket.SendData((int)NetMsgType.MDM_GP_HALL_CJ, (int)ASS_GP_HALL_CJ.ASS_GP_HALL_CJ_CONFIG, 0);
    }

    /// <summary>
    /// 请求抽奖
    /// </summary>
    public void ResquestCJReward()
    {
        NetZServer.Instance.ZServerSocket.SendData((int)NetMsgType.MDM_GP_HALL_CJ, (int)ASS_GP_HALL_CJ.ASS_GP_HALL_CJ_REWARD, 0);
    }

    /// <summary>
    /// 处理抽奖消息
    /// </summary>
    public void HandleHallCJ(NetMessageHead headStruct, byte[] mainMsg)
    {
        if (headStruct.dwAssistantID == (uint)ASS_GP_HALL_CJ.ASS_GP_HALL_CJ_CONFIG)
        {
            // The list is stored before the handle code is checked, so it is kept even when no
            // draw is left today.
            RewardInfoList = DataParse.ByteListToStructList<TagDWRouletteInfo>(mainMsg);
            if (headStruct.dwHandleCode != 0)
            {
                //今天没有抽奖次数
                return;
            }
            if (HallCJ != null)
            {
                HallCJ.UpdateRewardList(RewardInfoList);
            }
            else if (!IsCreatingCJ)
            {
                StartCoroutine(CreateHallCJ());
            }
        }
        else if (headStruct.dwAssistantID == (uint)ASS_GP_HALL_CJ.ASS_GP_HALL_CJ_REWARD)
        {
            // A failed draw, or a reply that arrives with no wheel open, shows the failure note
            // instead.
            if (headStruct.dwHandleCode == 0 && HallCJ != null)
            {
                HallCJ.RequestCJReward(mainMsg);
            }
            else
            {
                Loading.Instance.ShowNoteMsg("抽奖失败！");
                if (HallCJ != null)
                {
                    HallCJ.OnCJClose();
                }
            }
        }
    }

    /// <summary>
    /// 打开抽奖转盘
    /// </summary>
    IEnumerator CreateHallCJ()
    {
        IsCreatingCJ = true;
        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(0, true, "/Prefab/Hall/Hall_CJ.u3d"));
        yield return assets;
        // Cleared before the error check, so after a failed load the next config reply can try
        // again.
        IsCreatingCJ = false;
        if (assets.error != null)
        {
            Debug.LogError("加载抽奖界面出错 error:" + assets.error);
            yield break;
        }
        GameObject go = Instantiate(assets.assetBundle.mainAsset) as GameObject;
        go.transform.parent = HallManager.Instance.Parent_SecondUI;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        assets.assetBundle.Unload(false);
        HallCJ = go.GetComponent<UIHallCJ>();
        // The field is read after the download, so a list that arrived during the load is the one
        // shown.
        HallCJ.UpdateRewardList(RewardInfoList);
    }
}
