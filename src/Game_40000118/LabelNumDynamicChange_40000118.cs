/*
 * Animates a UILabel counting up toward a target, adding one step per frame, and can run through a
 * chain of segments that each have their own step size. Show(int) and Add set a single target.
 * Show(int[], int[], ...) queues the segments. Each time a target is reached, the TweenScale punch
 * replays, and its finish callback, ScaleEnd, loads the next segment or fires the end callback.
 * Without a TweenScale, ScaleEnd is called directly.
 */
using UnityEngine;

namespace Game_40000118
{
	public class LabelNumDynamicChange_40000118 : MonoBehaviour
	{
		#region variable
		private UILabel _numTxt;
		private TweenScale _numTS;
		private int[] _numList;
		private int[] _offsetList;
		private int _index;
		private int _curNum;
		/// <summary>
		/// Amount added to the count each frame; the default is 1.
		/// </summary>
		private int _curOffset = 1;
		private int _targetNum;
		private bool _isCanChange;
		LabelNumChangeEnd _endCallBack;
		bool _isMine;
		int _musicIndex;

		#endregion
	
		#region function
		// Use this for initialization
		void Start ()
		{
			_numTxt = GetComponent<UILabel>();
			_numTS = GetComponent<TweenScale> ();
			_numTxt.text = _curNum.ToString();
			if(_numTS){
				_numTS.SetOnFinished(ScaleEnd);
			}
		}
	
		// Update is called once per frame
		void Update ()
		{
			if(!_isCanChange){
				return;
			}
			if(_isMine && _musicIndex == -1)
			{
			}
			
			// A step can pass the target, so the count is clamped on the following frame: counting
			// 0 to 10 with step 4 shows 4, 8, 12, then 10.
			if (_curNum >= _targetNum) {
				_curNum = _targetNum;
				_isCanChange = false;
				if(_numTS){
					// The scale tween restarts on every reached target, and its finish calls
					// ScaleEnd, which resumes counting for the next segment.
					_numTS.ResetToBeginning();
					_numTS.enabled = true;
					if(_isMine && _musicIndex != -1)
					{
						_musicIndex = -1;
					}
				}else{
					ScaleEnd();
				}
			}else {
				_curNum += _curOffset;
			}
			_numTxt.text = _curNum.ToString();
		}
	
		/// <summary>
		/// Raises the target relative to its current value, so repeated calls accumulate while the
		/// count is still running.
		/// </summary>
		public void Add(int score){
			_targetNum += score;
			_isCanChange = true;
		}
	
		/// <summary>
		/// Sets an absolute target and counts from the current _curNum; an offset of -1 keeps the
		/// previous step size.
		/// </summary>
		public void Show(int score,int offset = -1){
			_targetNum = score;
			if(offset != -1){
				_curOffset = offset;
			}
			_isCanChange = true;
		}
		
		
		public delegate void LabelNumChangeEnd();
		public void Show(int[] numList,int[] offsetList,LabelNumChangeEnd endCallBack = null,bool isMine = false){
			// numList holds the segment boundaries and offsetList holds one step per segment, so
			// numList must be exactly one longer, for example {0,100,500} with {5,20}.
			if(numList.Length < 2 || numList.Length != offsetList.Length + 1){
				Debug.LogError("LabelNumDynamicChange_40000118.Show()参数不对");
				return;
			}
			_numList = numList;
			_offsetList = offsetList;
			_endCallBack = endCallBack;
			_index = 0;
			_curNum = _numList[_index];
			_targetNum = _numList[_index+1];
			_curOffset = _offsetList[_index];
			_isCanChange = true;
			// _index now points at the segment that ScaleEnd loads next; with the example above,
			// that is the 100 to 500 segment at step 20.
			_index++;
			// _numTxt is still null if Show runs before Start; Start then writes _curNum itself.
			if(_numTxt){
				_numTxt.text = _curNum.ToString();
			}
			_isMine = isMine;
			_musicIndex = -1;
		}

		private void ScaleEnd(){
			// The single-target Show and Add never set the lists, so reaching such a target simply
			// stops here.
			if(_numList == null || _offsetList == null){
				return;
			}
			// With {0,100,500}/{5,20}, _index is 2 after the second segment, so the callback runs
			// once and is cleared so that later calls cannot repeat it.
			if(_index >= _offsetList.Length){
				if(_endCallBack != null){
					_endCallBack();
				}
				_endCallBack = null;
				return;
			}
			_curOffset = _offsetList[_index];
			_targetNum = _numList[_index+1];
			_index++;
			_isCanChange = true;
		}
		#endregion
	}
}
