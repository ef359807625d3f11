/*
 * Each LateUpdate moves this object to its target's world position, with z forced to 0.
 */
using UnityEngine;

public class TestFollowTarget : MonoBehaviour {

	public Transform FollowTarget;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void LateUpdate()
	{
		Vector3 newPos = FollowTarget.position;
		newPos.z = 0;
		transform.position = newPos;
	}
}
