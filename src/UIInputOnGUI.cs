/*
 * Holds no code; its attribute makes Unity keep a UIInput on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class UIInputOnGUI : MonoBehaviour
{
}
