/*
 * Reports its PageIndex through ShowPage_CallBack whenever its toggle turns on; turning off, or
 * having no callback, does nothing.
 */
using UnityEngine;

public class UIPage : MonoBehaviour {

	[System.NonSerialized]
	public int PageIndex ;
	public UIToggle MyToggle ;
	
	public Event_ShowPage ShowPage_CallBack ;
	
	void Start()
	{
		EventDelegate.Set(MyToggle.onChange , OnToggleChange);
	}
	
	void OnToggleChange ()
	{
		if(MyToggle.value && ShowPage_CallBack != null)
		{
			ShowPage_CallBack(PageIndex) ;
		}
	}
	
	public delegate void Event_ShowPage (int pageIndex) ;
	
}
