/*
 * Drives the sound settings panel: two sliders and four on/off buttons write background music and
 * sound-effect volumes into GameSet, save them to PlayerPrefs, and ask the game manager to reapply
 * background volume. Start waits a frame, binds every assigned control, snaps both volumes to
 * fully on or off, and shows the matching buttons. Closing fades the panel out when it has a
 * TweenAlpha and then has Loading destroy it, which also unloads any attached asset bundle.
 */
using UnityEngine;
using System.Collections;
using Debuger;

namespace Game_40000100
{
	public class UIGameSet_40000100 : MonoBehaviour
	{
		public UISlider Slider_GameMusic;
		public UISlider Slider_BGMusic;

		public UIButton UIBtn_BackGround;
		public UIButton UIBtn_Close;
		public UIButton UIBtn_Ok;

		public UIButton btn_music_close;
		public UIButton btn_music_open;
		public UIButton btn_sound_close;
		public UIButton btn_sound_open;

		public AssetBundle assetBundle;
		//默认音乐最大音量
		private static float bg_music_max_volume = 1f;
		IEnumerator Start ()
		{
			yield return  new WaitForEndOfFrame ();
			if (UIBtn_BackGround) {  
				EventDelegate.Set (UIBtn_BackGround.onClick, OnClosePress);
			}
			if (UIBtn_Close) {  
				EventDelegate.Set (UIBtn_Close.onClick, OnClosePress);
			}
			if (UIBtn_Ok) {  
				EventDelegate.Set (UIBtn_Ok.onClick, OnBtnConfirm);
			}
			// The sliders take the stored values before StartSetMusic below snaps them to on or
			// off.
			if (Slider_BGMusic != null &&  Slider_GameMusic != null) {
				Debug.LogError("   GameMusicVolume:"+GameSet.GameMusicVolume+"  BGMusicVolume:"+GameSet.BGMusicVolume);
				Slider_GameMusic.value =GameSet.GameMusicVolume;
				Slider_BGMusic.value =GameSet.BGMusicVolume;
				Slider_GameMusic.onDragFinished=OnSliderGameMusicFinish;
				Slider_BGMusic.onDragFinished=OnSliderMusicFinish;
			}

			if (btn_music_close!=null) {
				EventDelegate.Set(btn_music_close.onClick,Click_CloseMusic);
			}
			if (btn_music_open!=null) {
				EventDelegate.Set(btn_music_open.onClick,Click_OpenMusic);
			}
			if (btn_sound_close!=null) {
				EventDelegate.Set(btn_sound_close.onClick,Click_CloseSound);
			}
			if (btn_sound_open!=null) {
				EventDelegate.Set(btn_sound_open.onClick,Click_OpenSound);
			}
			StartSetMusic();
			RefreshUI(true);
			RefreshUI(false);
		}

		//开始设置音乐
		public static void StartSetMusic(){
			// Any positive volume becomes the maximum and zero or less becomes 0, so a saved 0.4
			// turns into 1 and only two states remain after this runs.
			GameSet.GameMusicVolume = GameSet.GameMusicVolume > 0 ? 1 : 0;
			GameSet.BGMusicVolume = GameSet.BGMusicVolume > 0 ? bg_music_max_volume : 0;
			NetWServer.Instance.GameManager.Action_ResetBGVolume();
		}

		//音乐滑动条完成时触发
		void OnSliderGameMusicFinish(){
			OnBtnConfirm ();
		}
		//音效滑动条完成时触发
		void OnSliderMusicFinish(){
			OnBtnConfirm ();
		}

		//点确定按钮
		void OnBtnConfirm(){
			// Both sliders are saved together, whichever one was dragged. Values here can lie
			// between 0 and 1, unlike the button paths.
			PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume,Slider_GameMusic.value);
			PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume,Slider_BGMusic.value);

			GameSet.BGMusicVolume = Slider_BGMusic.value;
			GameSet.GameMusicVolume =Slider_GameMusic.value;
			Debug.LogError("   GameMusicVolume:"+GameSet.GameMusicVolume+"  BGMusicVolume:"+GameSet.BGMusicVolume);

			NetWServer.Instance.GameManager.Action_ResetBGVolume();
		}
		public void OnClosePress ()
		{
			TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
			if(tweenAlpha != null)
			{
				// The reverse tween fades the panel out, and destruction waits for its finish
				// callback so the fade is seen.
				tweenAlpha.PlayReverse();
				tweenAlpha.SetOnFinished( ()=> {
					Loading.Instance.DestroyGameObject (gameObject);
				});
			}
			else
			{
				Loading.Instance.DestroyGameObject (gameObject);
			}
		}
		//关闭背景音乐
		 void Click_CloseMusic(){
			GameSet.BGMusicVolume = 0f;
			RefreshUI(true);
			SaveData (true);
		}
		//开启背景音乐
		void Click_OpenMusic(){
			GameSet.BGMusicVolume = bg_music_max_volume;
			RefreshUI(true);
			SaveData (true);
		}
		//关闭音效
		void Click_CloseSound(){
			GameSet.GameMusicVolume = 0f;
			RefreshUI(false);
			SaveData (false);
		}
		//开启音效
		void Click_OpenSound(){
			GameSet.GameMusicVolume = 1f;
			RefreshUI(false);
			SaveData (false);
		}

		/// <summary>
		/// Shows the button for the opposite action: the close button at full volume and the open
		/// button at 0, while a value in between shows neither. All four buttons must be assigned
		/// here.
		/// </summary>
		void RefreshUI (bool _is_music)
		{
			if (_is_music) {
				btn_music_close.gameObject.SetActive(GameSet.BGMusicVolume == bg_music_max_volume);
				btn_music_open.gameObject.SetActive(GameSet.BGMusicVolume == 0);
			}else{
				btn_sound_close.gameObject.SetActive(GameSet.GameMusicVolume == 1f);
				btn_sound_open.gameObject.SetActive(GameSet.GameMusicVolume == 0f);
			}
		}

		//保存数据
		void SaveData(bool _is_music){
			// Only background music is reapplied through the game manager; the sound-effect path
			// just saves.
			if (_is_music) {
				PlayerPrefs.SetFloat (GameSet.Key_BGMusicVolume, GameSet.BGMusicVolume);
				if (Slider_BGMusic != null) Slider_BGMusic.value = GameSet.BGMusicVolume;
				NetWServer.Instance.GameManager.Action_ResetBGVolume();
			} else {
				PlayerPrefs.SetFloat (GameSet.Key_GameMusicVolume,GameSet.GameMusicVolume);
				if (Slider_GameMusic != null) Slider_GameMusic.value = GameSet.GameMusicVolume;
			}
		}

		void OnDestroy(){
			if(assetBundle){
				// Passing true also unloads the objects already loaded from the bundle.
				assetBundle.Unload(true);
				assetBundle = null;
			}
		}
	}
}
