/*
 * Forwards NGUI press and release on this object to GameUIManager_40000118.IsPressMouse, which
 * stays true while the press is held.
 */
using UnityEngine;

namespace Game_40000118
{
	public class UIPressMouse_40000118 : MonoBehaviour
	{
		#region attribute
		
		#endregion
		// Use this for initialization
		void Start ()
		{
	
		}

		#region interface
	
		private void OnPress(bool isPress)
		{
			GameUIManager_40000118.Instance.IsPressMouse = isPress ;
		}
		
		#endregion
	}
}
