/*
 * Settings panel for background music and sound-effect volume, whose values are kept in GameSet
 * and PlayerPrefs. Start waits for the end of the frame, then wires the close, confirm, slider and
 * on/off buttons. It then snaps both volumes to fully on or off and shows the matching button of
 * each pair. Releasing a slider or pressing confirm saves both slider values. Each on/off button
 * sets one volume, refreshes its button pair and saves that volume; background changes are pushed
 * to the game manager at once. StartSetMusic applies the same snapping without the panel.
 */
using UnityEngine;
using System.Collections;

namespace Game_40000118
{
	public class UIGameSet_40000118 : MonoBehaviour
	{
		#region attribute
		public UISlider Slider_GameMusic;
		public UISlider Slider_BGMusic;
		public UIButton UIBtn_BackGround;
		public UIButton UIBtn_Close;
		public UIButton UIBtn_Ok;
		public UIButton btn_music_close;
		public UIButton btn_music_open;
		public UIButton btn_sound_close;
		public UIButton btn_sound_open ;
		public AssetBundle assetBundle;
		#endregion
		
		#region interface
		
		/// <summary>
		/// Volume that counts as "music on"; RefreshUI compares against it, so it must match what
		/// Click_OpenMusic writes.
		/// </summary>
		static float bg_music_max_volume = 1.0f;
		IEnumerator Start ()
		{
			// Handlers and the initial state are applied only after the first frame has finished
			// rendering.
			yield return new WaitForEndOfFrame ();
			 
			if (UIBtn_BackGround)
			{
				// Tapping the background closes the panel, the same as the close button.
				EventDelegate.Set(UIBtn_BackGround.onClick, OnClosePress);
			}
			if (UIBtn_Close)
			{
				EventDelegate.Set(UIBtn_Close.onClick, OnClosePress);
			}
			
			if (UIBtn_Ok)
			{
				EventDelegate.Set(UIBtn_Ok.onClick, OnBtnConfirm);
			}
			
			if(Slider_BGMusic != null && Slider_GameMusic != null){
				Debug.LogError("   GameMusicVolume:"+GameSet.GameMusicVolume +"  BGMusicVolume:"+GameSet.BGMusicVolume);
				// The sliders take the current volumes before the on/off snapping below.
				Slider_GameMusic.value = GameSet.GameMusicVolume;
				Slider_BGMusic.value = GameSet.BGMusicVolume;
				Slider_GameMusic.onDragFinished = OnSliderGameMusicFinish;
				Slider_BGMusic.onDragFinished = OnSliderMusicFinish;
				
			}
			
			if(btn_music_close != null){
				EventDelegate.Set(btn_music_close.onClick,Click_CloseMusic);
			}
			if(btn_music_open != null){
				EventDelegate.Set(btn_music_open.onClick,Click_OpenMusic);
			}
			if(btn_sound_close != null){
				EventDelegate.Set(btn_sound_close.onClick,Click_CloseSound);
			}
			if(btn_sound_open != null){
				EventDelegate.Set(btn_sound_open.onClick,Click_OpenSound);
			}
			// Any nonzero volume becomes full: 0.4 becomes 1 and 0 stays 0, so exactly one button
			// of each on/off pair is shown.
			GameSet.GameMusicVolume = (GameSet.GameMusicVolume > 0 ? 1 : 0);
			GameSet.BGMusicVolume = (GameSet.BGMusicVolume > 0 ? bg_music_max_volume : 0 );
			// true refreshes the music buttons and false refreshes the sound buttons.
			RefreshUI(true);
			RefreshUI(false);
		}
		
		/// <summary>
		/// Snaps the stored volumes to on or off and has the game manager reapply the background
		/// volume, without the panel being open.
		/// </summary>
		public static void StartSetMusic()
		{
			GameSet.GameMusicVolume = (GameSet.GameMusicVolume > 0 ? 1 : 0);
			GameSet.BGMusicVolume = (GameSet.BGMusicVolume > 0 ? bg_music_max_volume : 0 );
			NetWServer.Instance.GameManager.Action_ResetBGVolume();
		}
		
		void OnSliderGameMusicFinish()
		{
			OnBtnConfirm ();
		}
		void OnSliderMusicFinish()
		{
			OnBtnConfirm ();
		}

		/// <summary>
		/// Both slider values are stored as they are, so 0.6 is saved as 0.6; a later Start or
		/// StartSetMusic turns it into 1.
		/// </summary>
		private void OnBtnConfirm()
		{
			PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, Slider_GameMusic.value);
			PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, Slider_BGMusic.value);
			
			GameSet.BGMusicVolume = Slider_BGMusic.value;
			GameSet.GameMusicVolume = Slider_GameMusic.value;
			Debug.LogError("   GameMusicVolume:"+GameSet.GameMusicVolume +"  BGMusicVolume:"+GameSet.BGMusicVolume);
			NetWServer.Instance.GameManager.Action_ResetBGVolume();
		}

		public void OnClosePress()
		{
			// Fades out before destroying when a TweenAlpha exists; otherwise the panel is
			// destroyed immediately.
			TweenAlpha ta = GetComponent<TweenAlpha>();
			if(ta != null){
				ta.PlayReverse();
				ta.SetOnFinished(delegate() {
					Loading.Instance.DestroyGameObject(this.gameObject);
				});
			}else{
				Loading.Instance.DestroyGameObject(this.gameObject);
			}
		}
		
		void Click_CloseMusic()
		{
			// Volume 0 makes RefreshUI show the open-music button and hide the close-music button.
			GameSet.BGMusicVolume = 0;
			RefreshUI(true);
			SaveData(true);
		}
		void Click_OpenMusic()
		{
			GameSet.BGMusicVolume = bg_music_max_volume;
			RefreshUI(true);
			SaveData(true);
		}
		void Click_CloseSound()
		{
			// Full volume for sound effects is 1, not bg_music_max_volume.
			GameSet.GameMusicVolume = 0; 
			
			RefreshUI(false);
				SaveData(false);
		}
		void Click_OpenSound()
		{
			GameSet.GameMusicVolume = 1;
			
			RefreshUI(false);
				SaveData(false);
		}
		
		//更新界面
		private void RefreshUI(bool _is_music)
		{
			if(_is_music){
				btn_music_close.gameObject.SetActive(GameSet.BGMusicVolume == bg_music_max_volume);
				btn_music_open.gameObject.SetActive(GameSet.BGMusicVolume == 0);
			}else{
				btn_sound_close.gameObject.SetActive(GameSet.GameMusicVolume == 1);
				btn_sound_open.gameObject.SetActive(GameSet.GameMusicVolume == 0);
			}
		}
		/// <summary>
		/// Only the music branch pushes the change to the game manager. Both branches move their
		/// slider to the new value, so a later confirm does not save a stale slider value.
		/// </summary>
		private void SaveData(bool _is_music)
		{
			if(_is_music)
			{
				PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, GameSet.BGMusicVolume);
				if (Slider_BGMusic != null) Slider_BGMusic.value = GameSet.BGMusicVolume;
				NetWServer.Instance.GameManager.Action_ResetBGVolume();
			}else
			{
				PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, GameSet.GameMusicVolume);
				if (Slider_GameMusic != null) Slider_GameMusic.value = GameSet.GameMusicVolume;
			}
		}
		private void OnDestroy()
		{
			if(assetBundle)
			{
				assetBundle.Unload(true);
				assetBundle = null;
			}
		}
		#endregion
	}
}
