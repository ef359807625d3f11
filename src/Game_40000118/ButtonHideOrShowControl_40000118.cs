using UnityEngine;

namespace Game_40000118
{
    /// <summary>
    /// The retract button of the side button columns (GameUIManager's left_btn_parent and
    /// right_btn_parent; the manager waits for left_btn_parent's expand tween after showing them):
    /// each click slides the columns out of view or back (TweenPosition 0 retracts, 1 expands) and
    /// turns the button's arrow.
    /// </summary>
    public class ButtonHideOrShowControl_40000118 : MonoBehaviour
    {
        private bool _isHide = false;

        public bool IsHide
        {
            get { return _isHide; }
        }

        public void BtnClickHandler()
        {
            _isHide = !_isHide;
            PlayRetract(GameUIManager_40000118.Instance.left_btn_parent);
            PlayRetract(GameUIManager_40000118.Instance.right_btn_parent);
            TweenRotation arrow = GetComponent<TweenRotation>();
            if (arrow != null)
            {
                arrow.Play(_isHide);
            }
        }

        private void PlayRetract(GameObject target)
        {
            if (target == null)
            {
                return;
            }
            TweenPosition[] tweens = target.GetComponents<TweenPosition>();
            if (tweens.Length >= 2)
            {
                TweenPosition tween = _isHide ? tweens[0] : tweens[1];
                tween.ResetToBeginning();
                tween.Play();
            }
        }
    }
}
