/*
 * Supplies one shared CommonMonoMgr. The Instance getter reuses one found in the scene, or else
 * creates a GameObject that survives scene loads and adds the component to it.
 */
using UnityEngine;

/// <summary>
/// Helper MonoBehaviour for code that has none of its own at hand.
/// </summary>
public class CommonMonoMgr : MonoBehaviour
{
    static CommonMonoMgr myInstance;
    public static CommonMonoMgr Instance
    {
        get
        {
            // Unity's null check is also true for a destroyed instance, so a new one is looked up
            // or created then.
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(CommonMonoMgr)) as CommonMonoMgr;
                if (myInstance == null)
                {
                    GameObject go = new GameObject();
                    go.name = "CommonMonoMgr";
                    DontDestroyOnLoad(go);
                    myInstance = go.AddComponent<CommonMonoMgr>();
                }
            }
            return myInstance;
        }
    }

    public void DestroyGameObject(GameObject go)
    {
        Loading.Instance.DestroyGameObject(go);
    }
}
