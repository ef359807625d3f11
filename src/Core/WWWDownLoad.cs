using UnityEngine;

/// <summary>
/// One running resource download of the hall or of a game (Loading.DicDownLoader).
/// </summary>
public class WWWDownLoad
{
    public delegate void ActionEvent();

    public WWW www;
    public string ServerVerStr;        //下载完成后写入 version.txt 的版本号
    public string LocalVerFilePath;    //本地 version.txt 路径
    public bool IsNewInstall;          //本地没有版本（新安装）
    public int CurrentState;           //0 下载中  1 安装中
    public uint GameID;
}
