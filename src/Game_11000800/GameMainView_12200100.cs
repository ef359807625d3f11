using UnityEngine;
using Game_11000800;

/// <summary>
/// Called by UIClock_11000800 when its countdown reaches zero (PlayEffect("start")). Only that member
/// is used; it plays "/Audio/Game/&lt;name&gt;.u3d" of the running game through GameUIManager_11000800.
/// </summary>
public class GameMainView_12200100 : MonoBehaviour
{
    static GameMainView_12200100 myInstance;

    public static GameMainView_12200100 Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(GameMainView_12200100)) as GameMainView_12200100;
            }
            return myInstance;
        }
    }

    public void PlayEffect(string name)
    {
        GameUIManager_11000800.Instance.PlayGameMusic("/Audio/Game/" + name + ".u3d");
    }
}
