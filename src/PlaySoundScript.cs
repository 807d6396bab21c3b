/*
 * Plays a sound effect and stops both the room BGM and the main BGM. A second method only stops
 * the two BGMs.
 */
using UnityEngine;


public class PlaySoundScript : MonoBehaviour {

	// SEを鳴らす
	void PlaySE(string seName) {

		SoundManager.Instance.PlaySE (seName, 1);
		// BGMを止める
		Debug.Log ("Stop BGM");
		SoundManager.Instance.StopRoomBGM ();
		SoundManager.Instance.StopBGM ();
	}
	// BGMを止める
	void StopRoomBGM() { 
		// BGMを止める
		Debug.Log ("Stop BGM");
		SoundManager.Instance.StopRoomBGM ();
		SoundManager.Instance.StopBGM ();
	}
}
