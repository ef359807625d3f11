// Stand-in for NGUI's NGUITools, NGUIDebug and RealTime helpers.
using UnityEngine;

public static class NGUITools
{
    // Sets the layer of the object and all its children.
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
    }

    // The first T on the object or one of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponentInParent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }
}

public class NGUIDebug : MonoBehaviour
{
    public static void Log(params object[] objs)
    {
        string text = "";
        if (objs != null)
            for (int i = 0; i < objs.Length; i++)
                text += (i == 0 ? "" : ", ") + (objs[i] == null ? "null" : objs[i].ToString());
        Debug.Log(text);
    }
}

public class RealTime : MonoBehaviour
{
    // The stand-in's clock runs in real time already.
    public static float deltaTime { get { return Time.deltaTime; } }
}
