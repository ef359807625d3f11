/*
 * Swaps MoveTarget's local position between two stored points as select and deselect events
 * arrive.
 */
using UnityEngine;

public class UIInputAction : MonoBehaviour
{
    public Transform MoveTarget;

    public Vector3 FromPos;
    public Vector3 ToPos;

	void Start () 
    {
	}

    public void OnSelectEvent()
    {
        // MoveTarget must be assigned before either event fires.
        MoveTarget.localPosition = ToPos;
    }

    public void OnDeselectEvent()
    {
        MoveTarget.localPosition = FromPos;
    }

    public void ShowArea(Rect area)
    {
        Debug.LogWarning("keyboard area is " + area);
    }
}
