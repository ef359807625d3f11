using System;
using UnityEngine;

/// <summary>
/// The family (guild) server link, used when ConfigInfo.ShowFamilyType == 1.
/// </summary>
public class FamilyServer : MonoBehaviour
{
    static FamilyServer myInstance;
    public static FamilyServer Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(FamilyServer)) as FamilyServer;
            }
            return myInstance;
        }
    }

    public NetSocket FServerSocket;

    //家族服务器地址
    [NonSerialized]
    public string FServerIP = string.Empty;
    [NonSerialized]
    public int FServerPort = 0;

    void Awake()
    {
        // ServerTypes has no family member: the type only names the link in the logs.
        FServerSocket = new NetSocket(NetController.Instance, ServerTypes.Z_SERVER, false);
    }

    public void ConnnectFServer()
    {
        if (!string.IsNullOrEmpty(FServerIP) && FServerPort > 0)
        {
            FServerSocket.Async_Connect(FServerIP, FServerPort);
        }
        else
        {
            Debug.LogError("连接家族服务器失败，不存在的IP和端口");
        }
    }
}
