/*
 * Plays the shared click sound at game-music volume on each click of this object, unless music is
 * off or Loading is missing.
 */
using UnityEngine;

public class NGUIBtnSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
        UIEventListener.Get(this.gameObject).onClick = (go)=>
        {
            OnPlayClick();
        };
	}

    private void OnPlayClick()
    {
        if (GameSet.IsGameMusicOff == false && Loading.Instance != null)
        {
            Loading.Instance.Audio_CommonButton.volume = GameSet.GameMusicVolume;
            Loading.Instance.Audio_CommonButton.Play();
        }
    }
}
