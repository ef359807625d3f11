/*
 * Turns mouse button 0 (and single touches reported through it) into the gesture events declared
 * below. Nothing happens until Init has run. On each press, Update records the start position and
 * time and fixes the pressed area once with a raycast. While the button is held, Update checks for
 * a long press. On release, OnRelease either reports a swipe or counts a tap. The fast-tap state
 * lives across presses, and Update ends it once tapping stops.
 */
using System;
using UnityEngine;

namespace Game_Fish
{
    /// <summary>
    /// 触屏/鼠标手势（GameUIManager 在 Start 时 AddComponent，座位确定后 Init）:
    /// - a horizontal swipe that starts on the own seat raises EventTouchMove(isLeft) (change cannon);
    /// - a horizontal swipe that starts on the retract button raises EventTouchRetract(isLeft);
    /// - a press elsewhere in the touch area held still for LongTouchTime raises EventLongTouch once
    ///   (auto-fire on/off);
    /// - FastTouchCount quick taps in a row raise EventFastTouch(true) (speed on); once the taps stop
    ///   for FastTouchEndTime, EventFastTouch(false) (speed off).
    /// The pressed object is found with a raycast from the NGUI camera; a press that hits nothing
    /// counts as the touch area.
    /// </summary>
    public class FishInputManager : MonoBehaviour
    {
        public event Action<bool> EventTouchMove;
        public event Action EventLongTouch;
        public event Action<bool> EventFastTouch;
        public event Action<bool> EventTouchRetract;

        //滑动的最小距离（像素）
        public float SwipeDistance = 80f;
        //长按时间
        public float LongTouchTime = 1.5f;
        //长按允许的移动距离
        public float LongTouchMoveLimit = 20f;
        //快速点击：一次点击的最长按下时间、两次点击的最长间隔、触发所需次数、停止后多久取消
        public float FastTapTime = 0.3f;
        public float FastTapInterval = 0.5f;
        public int FastTouchCount = 3;
        public float FastTouchEndTime = 1f;

        private Transform myGroupTrans;
        private Transform retractTrans;
        private Transform colliderRootTrans;
        private Camera touchCamera;
        private bool isInit = false;

        //当前按下的状态
        private bool isPressing = false;
        /// <summary>
        /// Taken only at press time, so the release position never changes which gesture a press
        /// can become.
        /// </summary>
        private int pressArea = 0; //0 无，1 自己座位，2 收起按钮，3 触摸区域
        private Vector3 pressPos;
        private float pressTime;
        private bool longTouchDone = false;

        //快速点击
        private int fastTapCount = 0;
        private float lastTapTime = 0f;
        private bool isFast = false;

        /// <summary>
        /// A null argument leaves that area unmatched. Without a UICamera in the scene, touchCamera
        /// stays null and every press counts as area 3.
        /// </summary>
        public void Init(GameObject myGroup, GameObject retractBtn, GameObject colliderRoot)
        {
            myGroupTrans = myGroup != null ? myGroup.transform : null;
            retractTrans = retractBtn != null ? retractBtn.transform : null;
            colliderRootTrans = colliderRoot != null ? colliderRoot.transform : null;
            UICamera nguiCamera = FindObjectOfType(typeof(UICamera)) as UICamera;
            if (nguiCamera != null)
            {
                touchCamera = nguiCamera.camera;
            }
            isInit = true;
        }

        /// <summary>
        /// 重置快速点击状态（锁鱼时调用）
        /// </summary>
        public void ResetFastTouch()
        {
            // Clears the tap run silently: EventFastTouch(false) is not raised even if fast mode
            // was on.
            fastTapCount = 0;
            lastTapTime = 0f;
            isFast = false;
        }

        void Update()
        {
            if (!isInit)
            {
                return;
            }
            // Real time is used, so Time.timeScale does not stretch the long-press or tap windows.
            float now = Time.realtimeSinceStartup;
            if (Input.GetMouseButtonDown(0))
            {
                isPressing = true;
                pressPos = Input.mousePosition;
                pressTime = now;
                longTouchDone = false;
                pressArea = GetPressArea();
            }

            if (isPressing)
            {
                // Screen-pixel offset from the press point, shared by the long-press test and the
                // swipe test.
                Vector3 delta = Input.mousePosition - pressPos;
                if (Input.GetMouseButtonUp(0))
                {
                    isPressing = false;
                    OnRelease(delta, now);
                }
                else if (pressArea == 3 && !longTouchDone && now - pressTime >= LongTouchTime)
                {
                    //长按
                    if (Mathf.Abs(delta.x) <= LongTouchMoveLimit && Mathf.Abs(delta.y) <= LongTouchMoveLimit)
                    {
                        // Set so the event fires once per press. It also stops this press from
                        // counting as a tap on release. If the pointer has drifted past
                        // LongTouchMoveLimit, the check repeats every frame, so moving back while
                        // still held can still fire.
                        longTouchDone = true;
                        if (EventLongTouch != null)
                        {
                            EventLongTouch();
                        }
                    }
                }
            }

            //停止快速点击
            if (isFast && !isPressing && now - lastTapTime > FastTouchEndTime)
            {
                // Runs only while nothing is pressed. With FastTouchEndTime 1, a last tap at 10.0
                // s ends fast mode on the first idle frame after 11.0 s.
                isFast = false;
                fastTapCount = 0;
                if (EventFastTouch != null)
                {
                    EventFastTouch(false);
                }
            }
        }

        private void OnRelease(Vector3 delta, float now)
        {
            // The swipe must be long enough horizontally and more horizontal than vertical. A
            // delta of (-90, 40) is a left swipe; (90, 100) is not a swipe.
            bool isSwipe = Mathf.Abs(delta.x) >= SwipeDistance && Mathf.Abs(delta.x) > Mathf.Abs(delta.y);
            bool isLeft = delta.x < 0;
            if (pressArea == 1)
            {
                if (isSwipe && EventTouchMove != null)
                {
                    EventTouchMove(isLeft);
                }
                return;
            }
            if (pressArea == 2)
            {
                if (isSwipe && EventTouchRetract != null)
                {
                    EventTouchRetract(isLeft);
                }
                return;
            }
            // Only short presses (at most FastTapTime) in the touch area that did not become a
            // long press count as taps. Area 0 is ignored entirely.
            if (pressArea != 3 || longTouchDone || now - pressTime > FastTapTime)
            {
                return;
            }
            //快速点击
            if (fastTapCount > 0 && now - lastTapTime > FastTapInterval)
            {
                // A gap longer than FastTapInterval starts a new run. Taps at 0, 0.4 and 0.8 s
                // reach 3 and turn fast mode on. Taps at 0 and 0.6 s leave the count at 1.
                fastTapCount = 0;
            }
            fastTapCount++;
            lastTapTime = now;
            // Fires only on entering fast mode; further taps just push lastTapTime forward and
            // keep the mode alive.
            if (!isFast && fastTapCount >= FastTouchCount)
            {
                isFast = true;
                if (EventFastTouch != null)
                {
                    EventFastTouch(true);
                }
            }
        }

        /// <summary>
        /// 按下位置属于哪个区域
        /// </summary>
        private int GetPressArea()
        {
            Transform hitTrans = null;
            if (touchCamera != null)
            {
                Ray ray = touchCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Uses the first collider within 100 units along the camera ray.
                if (Physics.Raycast(ray, out hit, 100f))
                {
                    hitTrans = hit.transform;
                }
            }
            if (hitTrans == null)
            {
                return 3;
            }
            if (IsChildOf(hitTrans, myGroupTrans))
            {
                return 1;
            }
            if (IsChildOf(hitTrans, retractTrans))
            {
                return 2;
            }
            // With no collider root, any hit outside the seat and retract button counts as the
            // touch area. With a root, hits outside it give 0.
            if (colliderRootTrans == null || IsChildOf(hitTrans, colliderRootTrans))
            {
                return 3;
            }
            return 0;
        }

        /// <summary>
        /// Counts trans itself as a match and walks up its parents until it finds parent or reaches
        /// the root.
        /// </summary>
        private static bool IsChildOf(Transform trans, Transform parent)
        {
            if (parent == null)
            {
                return false;
            }
            while (trans != null)
            {
                if (trans == parent)
                {
                    return true;
                }
                trans = trans.parent;
            }
            return false;
        }
    }
}
