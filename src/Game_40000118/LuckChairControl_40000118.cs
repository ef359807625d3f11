/*
 * Plays the lucky-seat pick. After an opening effect, an icon hops across the four seats every 0.2
 * seconds and stops on the winning chair in its third circle, then plays a scale tween. When that
 * tween ends, the winner's reward and burst effect are shown and this object destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game_40000118
{
public class LuckChairControl_40000118 : MonoBehaviour
{
    private CMD_S_KillFish_LuckSeat_Ntf _lcData;

    #region 幸运选择动效日志2016-12-5

    private TweenScale _iconTS;

    private UIPlayerGroup_40000118[] _playerGroupArray;

    private int _curShowChair = 0;

    private int _curCircle = 0;

    #endregion

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartHandler(CMD_S_KillFish_LuckSeat_Ntf lcData)
    {
        _lcData = lcData;

        FishManager_40000118.Instance.playtexiao(Vector3.zero, "Particle_XYZW");

        // StartSelectShow runs one second later, after the opening particle effect has started.
        Invoke("StartSelectShow", 1);
    }

    #region 幸运选择动效日志2016-12-5

    /// <summary>
    /// 开始闪烁光效.
    /// </summary>
    private void StartSelectShow()
    {
        Transform tmpIconTrans = Instantiate(GamePoolManager_40000118.Instance.LuckChairIconPrefab) as Transform;
        tmpIconTrans.parent = GameUIManager_40000118.Instance.Parent_GameUI;
        tmpIconTrans.localScale = Vector3.one;
        _iconTS = tmpIconTrans.GetComponent<TweenScale>();
        _playerGroupArray = GameUIManager_40000118.Instance.PlayerGroups;
        _curShowChair = 0;
        // Circles count from 1, and the icon starts at chair 0.
        _curCircle = 1;
        StartCoroutine(ChangeIconPos(tmpIconTrans));
    }
    IEnumerator ChangeIconPos(Transform iconTrans)
    {
        while (true)
        {
            // The chair number is turned into a player-group index by GetFishPlayerDirection
            // before the icon is placed on that group's LuckChairPos.
            int groupIndex = GameManager_40000118.Instance.GetFishPlayerDirection(_curShowChair);
            iconTrans.localPosition = GameUIManager_40000118.Instance.Parent_GameUI.InverseTransformPoint(
                _playerGroupArray[groupIndex].LuckChairPos.position);
            // For example, winning chair 2 stops after 4 + 4 + 3 = 11 positions, which is ten
            // waits of 0.2 seconds.
            if (_curCircle == 3 && _curShowChair == _lcData.btChairID)
            {
                _iconTS.enabled = true;
                _iconTS.SetOnFinished(ScaleEndHandler);
                break;
            }
            _curShowChair++;
            if (_curShowChair >= 4)
            {
                _curShowChair = 0;
                _curCircle++;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// 动画播放完毕，结算.
    /// </summary>
    private void ScaleEndHandler()
    {
        Destroy(_iconTS.gameObject);

        // The reward number appears only if the winner's group is active, but the burst always
        // plays at its BaoJi_Object, with the up or down variant picked by IsUpPlayer.
        int groupIndex = GameManager_40000118.Instance.GetFishPlayerDirection((int)_lcData.btChairID);
        if (_playerGroupArray[groupIndex].gameObject.activeInHierarchy)
        {
            _playerGroupArray[groupIndex].ShowMoneyRewardEffect(_lcData.nAwardScore);
        }
        FishManager_40000118.Instance.playtexiao(_playerGroupArray[groupIndex].BaoJi_Object.transform.position,
            _playerGroupArray[groupIndex].IsUpPlayer ? "Particle_BoomUp_XYZW" : "Particle_BoomDown_XYZW");
        Destroy(gameObject);
    }

    #endregion
}
}
