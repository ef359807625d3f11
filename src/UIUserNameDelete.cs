/*
 * Deletes one saved login from the dropdown list. It removes the row's name from the saved
 * dictionary for the current login way (1 for user names, 2 for phones), writes the whole
 * dictionary back to PlayerPrefs, and asks the login panel to rebuild that list. UIUserNameManager
 * is set by UIUserNameItem.Start, which must run before a click.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class UIUserNameDelete : MonoBehaviour {

    public UISprite UISprite_Delete;
    [System.NonSerialized]
    public UIUserNameItem UIUserNameManager;
    [System.NonSerialized]
    public bool IsHover = false;
 
    // Use this for initialization
	void Start () {
       
	}

    void OnClick()
    {
        // Deletion only happens while the delete sprite is enabled.
        if (UISprite_Delete.enabled)
        {
            if (HallManager.Login_Way == 1)
            {
                // Removing a name that is not in the dictionary changes nothing, but the list is
                // still rewritten and redrawn.
                HallManager.DicUserNamePwd.Remove(UIUserNameManager.UILbl_UserName.text);
                StringBuilder stringBuilder = new StringBuilder();
                foreach (KeyValuePair<string, string> item in HallManager.DicUserNamePwd)
                {
                    // Each entry is written as "key&value|". For example, two entries give
                    // "a&x|b&y|", and an empty dictionary writes an empty string.
                    stringBuilder.Append(item.Key + "&" + item.Value + "|");
                }
                PlayerPrefs.SetString(HallManager.Key_UserNamePWDList, stringBuilder.ToString());
                UIUserNameManager.HallLoginManager.ShowUserNameList();
            }
            else if (HallManager.Login_Way == 2)
            {
                HallManager.DicPhonePwd.Remove(UIUserNameManager.UILbl_UserName.text);
                StringBuilder stringBuilder = new StringBuilder();
                foreach (KeyValuePair<string, string> item in HallManager.DicPhonePwd)
                {
                    stringBuilder.Append(item.Key + "&" + item.Value + "|");
                }
                PlayerPrefs.SetString(HallManager.Key_PhonePWDList, stringBuilder.ToString());
                UIUserNameManager.HallLoginManager.ShowPhoneList();
            }
        }
    }

}
