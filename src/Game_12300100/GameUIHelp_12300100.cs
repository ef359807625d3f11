/*
 * Pages through help children named "Page_1" to "Page_N", where N is PageCount. Start shows page 1
 * with Previous disabled. Next and Previous call ShowHelpPage with +1 or -1, which moves the
 * current page, disables the button at either end and leaves only the current page active. Back
 * destroys the window.
 */
using UnityEngine;

namespace Game_12300100
{
    /// <summary>
    /// 系统帮助窗口
    /// </summary>
    public class GameUIHelp_12300100 : MonoBehaviour
    {
        public UIButton UIBtn_BackMain;
        public UIButton UIBtn_NextPage;
        public UIButton UIBtn_PrePage;

        //如果修改了帮助页数，请修改这个属性
        public int PageCount = 5;

        /// <summary>
        /// 当前帮助的页面索引,从1开始
        /// </summary>
        private int mCurHelpPage = 0;

        void Start()
        {
            EventDelegate.Set(UIBtn_BackMain.onClick, OnBtnBackMainPage);
            EventDelegate.Set(UIBtn_NextPage.onClick, OnBtnNextPage);
            EventDelegate.Set(UIBtn_PrePage.onClick, OnBtnPrePage);

            // Every child from Page_1 to Page_PageCount must exist, because Find returns null for
            // a missing one and reading .gameObject then throws.
            for(int i = 1; i <= PageCount; i++)
            {
                GameObject go = gameObject.transform.Find("Page_" + i).gameObject;

                //mCurHelpPage 从1开始
                if(i == 1)
                    go.SetActive(true);
                else
                    go.SetActive(false);
            }

            gameObject.SetActive(true);

            // 0 marks a page that was never set, so the first Start begins at page 1.
            if(mCurHelpPage == 0)
                mCurHelpPage = 1;

            if(mCurHelpPage == 1)
            {
                UIBtn_PrePage.isEnabled = false;
                UIBtn_NextPage.isEnabled = PageCount > 1;
            }
            else
            {
                UIBtn_PrePage.isEnabled = true;
                UIBtn_NextPage.isEnabled = false;
            }

            // An increment of 0 shows the current page again and leaves the buttons as set above.
            ShowHelpPage(0);
        }

        void ShowHelpPage(int Inc)
        {
            //倒推前一个页面
            GameObject go = gameObject.transform.FindChild("Page_" + mCurHelpPage).gameObject;
            go.SetActive(false);

            //移动到上一个页面或者下一个页面
            mCurHelpPage = mCurHelpPage + Inc;

            //显示上一个页面或者下一个页面
            go = gameObject.transform.FindChild("Page_" + mCurHelpPage).gameObject;
            go.SetActive(true);

            //设置上页面与下一页按钮
            if(Inc < 0)
            {
                // At the first page Previous is disabled, and stepping back always re-enables
                // Next.
                if(mCurHelpPage == 1)
                    UIBtn_PrePage.isEnabled = false;

                if(!UIBtn_NextPage.isEnabled)
                    UIBtn_NextPage.isEnabled = true;
            }
            else if(Inc > 0)
            {
                // With PageCount 5, pressing Next on page 4 moves to page 5 and disables Next.
                if(mCurHelpPage == PageCount)
                    UIBtn_NextPage.isEnabled = false;

                if(!UIBtn_PrePage.isEnabled)
                    UIBtn_PrePage.isEnabled = true;
            }

            // This last pass makes sure exactly one page is active, whatever was active before.
            for(int i = 1; i <= PageCount; i++)
            {
                GameObject go1 = gameObject.transform.Find("Page_" + i).gameObject;

                //mCurHelpPage 从1开始
                if(i == mCurHelpPage)
                    go1.SetActive(true);
                else
                    go1.SetActive(false);
            }
        }

        void OnBtnBackMainPage()
        {
            // Destroying the window also runs OnDestroy, which unloads unused assets.
            Destroy(gameObject);
        }

        void OnBtnNextPage()
        {
            ShowHelpPage(1);
        }

        void OnBtnPrePage()
        {
            ShowHelpPage(-1);
        }
        
        void OnDestroy()
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
