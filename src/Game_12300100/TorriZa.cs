/*
 * Small NGUI helpers of game 12300100's panels (show/hide, icons, texts, button states, a counting
 * label) and the panel event IDs.
 */
using System.Collections;
using UnityEngine;

namespace TorriZa
{
    /// <summary>
    /// Panel events raised through EventManager. Event_BetRate is the gamble choice that
    /// GameManager_12300100 listens to as EGameUIEvent.BetRate, so both carry one value.
    /// </summary>
    public enum EEvent
    {
        Event_BetRate = (int)ZQCommon.EGameUIEvent.BetRate,
    }

    public static class UICommonHelp
    {
        /// <summary>
        /// Sets the active state of each object that differs from it; null entries are skipped.
        /// </summary>
        public static void SetActiveStatus(bool isActive, params GameObject[] gos)
        {
            if (gos == null)
                return;
            for (int i = 0; i < gos.Length; i++)
            {
                if (gos[i] != null && gos[i].activeSelf != isActive)
                {
                    gos[i].SetActive(isActive);
                }
            }
        }

        public static void SetIconActiveStatus(bool isActive, params UISprite[] icons)
        {
            if (icons == null)
                return;
            for (int i = 0; i < icons.Length; i++)
            {
                if (icons[i] != null)
                {
                    SetActiveStatus(isActive, icons[i].gameObject);
                }
            }
        }

        public static void SetIcon(UISprite icon, string spriteName, bool isPixelPerfect = false)
        {
            if (icon == null)
                return;
            icon.spriteName = spriteName;
            if (isPixelPerfect)
            {
                icon.MakePixelPerfect();
            }
        }

        public static void SetText(UILabel label, int value)
        {
            if (label != null)
            {
                label.text = value.ToString();
            }
        }

        /// <summary>
        /// Lets the object take clicks or not, without changing how its button looks.
        /// </summary>
        public static void SetClickStatus(bool isClick, GameObject go)
        {
            if (go == null)
                return;
            Collider[] cols = go.GetComponents<Collider>();
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = isClick;
            }
            UIButton btn = go.GetComponent<UIButton>();
            if (btn != null)
            {
                UIButtonColor.State state = btn.state;
                btn.isEnabled = isClick;
                btn.SetState(state, true);
            }
        }

        /// <summary>
        /// Puts the buttons in the state; Disabled ones take no clicks.
        /// </summary>
        public static void SetBtnState(UIButtonColor.State state, params UIButton[] btns)
        {
            if (btns == null)
                return;
            for (int i = 0; i < btns.Length; i++)
            {
                if (btns[i] != null)
                {
                    btns[i].isEnabled = state != UIButtonColor.State.Disabled;
                    btns[i].SetState(state, true);
                }
            }
        }

        /// <summary>
        /// Depth-first search of the descendants for a name; null when there is none.
        /// </summary>
        public static Transform GetChildByName(Transform parent, string name)
        {
            if (parent == null)
                return null;
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                    return child;
                Transform found = GetChildByName(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Counts the label from one number to another in about `time` seconds, `fps` updates a
        /// second and at least `minStep` per update, then calls onFinish. The count runs on the
        /// label, so it stops with it.
        /// </summary>
        public static void SetTimeScrollNum(UILabel label, float time, int from, int to, int minStep, int fps, EventDelegate.Callback onFinish)
        {
            if (label == null)
                return;
            label.StartCoroutine(ScrollNum(label, time, from, to, minStep, fps, onFinish));
        }

        private static IEnumerator ScrollNum(UILabel label, float time, int from, int to, int minStep, int fps, EventDelegate.Callback onFinish)
        {
            int count = Mathf.Max(1, (int)(time * fps));
            int step = Mathf.Max(Mathf.Max(1, minStep), Mathf.Abs(to - from) / count);
            int value = from;
            label.text = value.ToString();
            while (value != to)
            {
                yield return new WaitForSeconds(1f / Mathf.Max(1, fps));
                value = value < to ? Mathf.Min(to, value + step) : Mathf.Max(to, value - step);
                label.text = value.ToString();
            }
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
