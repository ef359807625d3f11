/*
 * Copies the press state from the OnPress callback into IsPress for others to poll.
 */
using UnityEngine;

public class UIChatPressBar : MonoBehaviour
{
    public bool IsPress;

    // Use this for initialization
    void Start()
    {
    }

    void OnPress(bool isPress)
    {
        IsPress = isPress;
    }

}
