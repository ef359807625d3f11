using UnityEngine;

/// <summary>
/// 游戏内聊天框 (the fish games keep it in UI_Chat while it is open)
/// </summary>
public class UIChat : MonoBehaviour
{
}
