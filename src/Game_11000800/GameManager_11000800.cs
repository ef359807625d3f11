using UnityEngine;

namespace Game_11000800
{
    /// <summary>
    /// 游戏管理 (only what the game's widgets use: Instance; DestroyGameObject comes from CommonBase)
    /// </summary>
    public class GameManager_11000800 : GameBase
    {
        private static GameManager_11000800 myInstance;

        public static GameManager_11000800 Instance
        {
            get
            {
                if (myInstance == null)
                    myInstance = FindObjectOfType(typeof(GameManager_11000800)) as GameManager_11000800;
                return myInstance;
            }
        }
    }
}
