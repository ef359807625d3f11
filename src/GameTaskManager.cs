/*
 * Scene singleton for task messages: Instance caches the first GameTaskManager found in the scene,
 * and HandleTaskData receives a message head with its raw body bytes.
 */
using UnityEngine;

public class GameTaskManager : MonoBehaviour {

    private static GameTaskManager myInstance;
	// Use this for initialization
	void Start () 
    {
	}
    /// <summary>
    /// 获取实例
    /// </summary>
    public static GameTaskManager Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(GameTaskManager)) as GameTaskManager;
            }

            return myInstance;
        }
    }

    public void HandleTaskData(NetMessageHead headStruct, byte[] mainMsg)
    {
    }

}
