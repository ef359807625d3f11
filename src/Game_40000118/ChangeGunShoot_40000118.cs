/*
 * Left and right buttons on a player's seat that change the gun through
 * GameUIManager_40000118.ChangGunCode, but only for the local player's group.
 */
using UnityEngine;

namespace Game_40000118
{
	public class ChangeGunShoot_40000118 : MonoBehaviour {

		public enum ButtonStyle{
			leftbutton,
			rightbutton
	    }
		public ButtonStyle button_type;
		private UIPlayerGroup_40000118 MyUIPlayerGroup;
		
		public void OnClick()
		{
			// Looks up the parent's player group on the first click and caches it.
			if(!MyUIPlayerGroup)
			{
				MyUIPlayerGroup = this.transform.parent.GetComponent<UIPlayerGroup_40000118>();
			}
			
			if(MyUIPlayerGroup.IsMyGroup)
			{
				switch(button_type)
				{
				// The left button passes true and the right button passes false.
				case ButtonStyle.leftbutton:
					GameUIManager_40000118.Instance.ChangGunCode(true);
					break;
				case ButtonStyle.rightbutton:
					GameUIManager_40000118.Instance.ChangGunCode(false);
					break;
				}
			}
		}
	}
}
