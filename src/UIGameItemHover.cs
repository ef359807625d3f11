/*
 * Passes pointer messages from the game picture to its UIGameItem: a click tries to enter the
 * game, and hover is stored in IsHover, which UIGameItem reads after moving, before the tile's
 * brightness changes.
 */
using UnityEngine;

/// <summary>
/// 游戏图片Hover.
/// </summary>
public class UIGameItemHover : MonoBehaviour
{
    /// <summary>
    /// 管理.
    /// </summary>
    public UIGameItem GameItemManager;

    /// <summary>
    /// 是否选择.
    /// </summary>
    [System.NonSerialized]
    public bool IsHover;

    void Start()
    {
    }

    void OnClick()
    {
        GameItemManager.OnBtnClick();
    }

    void OnHover(bool isOver)
    {
        IsHover = isOver;
        GameItemManager.OnItemHover(isOver);
    }
}
