using UnityEngine;

/// <summary>
/// 切换游戏需要的信息
/// </summary>
public class MoveGameInfo :System.ICloneable
{
    /// <summary>
    /// 位置
    /// </summary>
    public Vector3 Position;

    /// <summary>
    /// 缩放
    /// </summary>
    public Vector3 Scale;

    //显示的层
    public int Depth;

    /// <summary>
    /// 复制操作
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
        // Vector3 is a struct, so the copied Position and Scale are independent of the original.
        return this.MemberwiseClone();
    }
}
