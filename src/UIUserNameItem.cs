/*
 * One saved-account row in the login dropdown. Start links its delete child back to this row. A
 * click puts the row's name into the account field for the current login way and calls the
 * matching list toggle. HallLoginManager must be assigned before a click.
 */
using UnityEngine;

public class UIUserNameItem : MonoBehaviour
{
    public UILabel UILbl_UserName;
    public GameObject Obj_Delete;
    [System.NonSerialized]
    public UIHallLogin HallLoginManager;
    [System.NonSerialized]
    public UIUserNameDelete UIDeleteItem;
    [System.NonSerialized]
    public bool IsHover = false;

    // Use this for initialization
    void Start()
    {
        UIDeleteItem = Obj_Delete.GetComponent<UIUserNameDelete>();
        // The delete button reads UILbl_UserName and HallLoginManager through this back-reference.
        UIDeleteItem.UIUserNameManager = this;
        UIDeleteItem.UISprite_Delete.enabled = true;
    }

    void OnClick()
    {
        if (HallManager.Login_Way == 1)
        {
            HallLoginManager.SetIDAcount(UILbl_UserName.text);
            HallLoginManager.OnBtnShowUserNameList();
        }
        else if (HallManager.Login_Way == 2)
        {
            HallLoginManager.SetPhoneAccout(UILbl_UserName.text);
            HallLoginManager.OnBtnShowPhoneList();
        }
    }
}
