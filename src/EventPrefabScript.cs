/*
 * Holds small actions an event prefab can trigger: removing itself, moving the event sequence on,
 * sounds, vibration and a camera shake. The EventManager is looked up by the object name "Manager"
 * on each call, not cached.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class EventPrefabScript : MonoBehaviour {

	public void DestoryPrefab(){
		Destroy(this.gameObject);
	}

	/// <summary>
	/// The next event is advanced before this prefab is destroyed; Destroy takes effect at the end
	/// of the frame.
	/// </summary>
	public void DestoryPrefabAndNextEvent(){
		GameObject.Find ("Manager").GetComponent<EventManager> ().AdvanceEvent();
		Destroy(this.gameObject);
	}

	public void NextEvent(){
		GameObject.Find ("Manager").GetComponent<EventManager> ().AdvanceEvent();
	}

	public void PlaySE(string seName){
		SoundManager.Instance.PlaySE(seName, 1.0f);
	}

	/// <summary>
	/// Does nothing when vibration is turned off; the float is cut to an int, so 2.7 passes 2.
	/// </summary>
	public void VibrateEvent(float time){
		if (!GameData.Instance.IsVIBRATE) {
			return;
		}

		Handheld.Vibrate();
		VibrateScript.vibrate ((int)time);
	}

	public void ShakeCamera(){
		GameObject.Find ("Manager").GetComponent<EventManager> ().ShakeCamera("2");
	}

	/// <summary>
	/// PREFAB_RANDOM_SPEECH_DIALOG用
	/// </summary>
	public void EndRandomEvent(){
		GameData.Instance.CanTouchFlg = true;
		GameData.Instance.CanPushUIFlg = true;
		Destroy (gameObject);
	}

	/// <summary>
	/// BGM解除プレハブのボタンで使用
	/// </summary>
	public void OnShop(){
		// ショップ表示する
		GameObject.Find ("UICanvas").GetComponent<UIManager>().DisplayShop ();

		// Only when a puzzle is open is the camera restored and the back event started, and only
		// if SetEvent accepts it.
		if (null != GameObject.Find ("PREFAB_PUZZLE")) {
			// パズルの回転を戻す
			GameObject.Find ("Manager").GetComponent<EventManager> ().SetMainCamera (true);

			// イベントを進める
			if (GameObject.Find ("Manager").GetComponent<EventManager> ().SetEvent ("EVENT_BACK_BLOCK_PUZZLE")) {
				GameObject.Find ("Manager").GetComponent<EventManager> ().StartEvent ();
			}
		}
		Destroy(this.gameObject);
	}

	
}
