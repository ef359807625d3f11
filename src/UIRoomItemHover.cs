/*
 * Shows Obj_Light while the pointer hovers and turns it off each time the object is enabled.
 */
using UnityEngine;

public class UIRoomItemHover : MonoBehaviour {

    public GameObject Obj_Light;
	// Use this for initialization
	void Start () {
       
	}

    void OnHover(bool isHover)
    {
        Obj_Light.SetActive(isHover);
    }

    void OnEnable()
    {
        OnHover(false);
    }
}
