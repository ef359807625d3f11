/*
 * Builds the notice panel from HallManager's two static notice lists: one item per image notice
 * and one per word notice, each wired back to this panel as its NoticeManager. Items fetch and
 * show their own content. While the panel exists, UIGame and UIRoom movement is switched off, and
 * OnDestroy turns it back on. Items and OnBtnReturn toggle the detail label and the return button
 * to swap between the list and a single notice's text.
 */
using UnityEngine;
using LitJson;

public class UINotice : MonoBehaviour 
{
	public Transform Parent_ImageNotice;
	public Transform Parent_WordNotice;
	public GameObject Pre_ImageItem;
	public GameObject Pre_NoteItem;
	
	public UILabel UILbl_WordNoticeDetail;
	
	public UIButton UIBtn_Close;
	public UIButton UIBtn_Return;
	
	void Start()
	{
		EventDelegate.Set(UIBtn_Close.onClick ,OnBtnClose);
		EventDelegate.Set(UIBtn_Return.onClick ,OnBtnReturn);
		
		// Starts in list view; an item shows this button when it opens a detail.
		UIBtn_Return.gameObject.SetActive(false);
		ShowNote();
		
		UIGame.IsCanMove = false;
		UIRoom.IsCanMove = false;
	}
	
	void OnDestroy()
	{
		UIGame.IsCanMove = true;
		UIRoom.IsCanMove = true;
	}
	
	void ShowNote()
	{
		for(int i = 0; i < HallManager.ImageNoticeList.Count; ++i)
		{
			GameObject obj = Instantiate(Pre_ImageItem) as GameObject;
			obj.transform.parent = Parent_ImageNotice;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			
			UINoticeItem uINoteItem = obj.GetComponent<UINoticeItem>();
			uINoteItem.TheImageNotice = HallManager.ImageNoticeList[i];
			uINoteItem.NoticeManager = this;
			StartCoroutine(uINoteItem.ShowImageNotice());
		}
		
		// Asks the grid to lay out the new children on its next update, also when a list is empty.
		Parent_ImageNotice.GetComponent<UIGrid>().repositionNow = true;
		
		for(int i = 0; i < HallManager.WordNoticeList.Count; ++i)
		{
			GameObject obj = Instantiate(Pre_NoteItem) as GameObject;
			obj.transform.parent = Parent_WordNotice;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			
			UINoticeItem uINoteItem = obj.GetComponent<UINoticeItem>();
			uINoteItem.TheWordNotice = HallManager.WordNoticeList[i];
			uINoteItem.NoticeManager = this;
			uINoteItem.ShowWordNotice();
		}
		
		Parent_WordNotice.GetComponent<UIGrid>().repositionNow = true;
	}
	
	void OnBtnClose()
	{	
		Loading.Instance.DestroyGameObject(this.gameObject) ;
	}
	
	void OnBtnReturn()
	{
		UILbl_WordNoticeDetail.gameObject.SetActive(false);
		Parent_WordNotice.gameObject.SetActive(true);
		
		UIBtn_Return.gameObject.SetActive(false);
	}
}
