using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 超端下注信息界面: one UIUserIterm row per seat that has bet; unused rows are hidden.
/// </summary>
public class UISuperManager : MonoBehaviour
{
    public UIUserIterm[] UserIterm;

    public void UpdateIterm(List<UserBetIterm> listBetInfo)
    {
        for (int i = 0; i < UserIterm.Length; i++)
        {
            if (i < listBetInfo.Count)
            {
                UserIterm[i].UpdateIterm(listBetInfo[i]);
            }
            else
            {
                UserIterm[i].UpdateIterm();
            }
        }
    }
}
