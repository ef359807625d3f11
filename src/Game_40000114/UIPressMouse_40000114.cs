/*
 * Copies this UI object's press state into GameUIManager_40000114.Instance.IsPressMouse.
 */
using UnityEngine;
using Game_40000114;

namespace Game_40000114
{
	public class UIPressMouse_40000114 : MonoBehaviour
	{
		void Start ()
		{
		}

		void OnPress (bool isPress)//控制是否按住
		{
			GameUIManager_40000114.Instance.IsPressMouse = isPress;
		}
	}
}
