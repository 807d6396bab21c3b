/*
 * Confirm popup for saving: Yes saves the current slot, and both choices play a sound and close
 * the popup through the UI manager.
 */
using UnityEngine;

public class SaveScript : MonoBehaviour {
	// クリックイベント
	public void OnSave() {
		GameData.Instance.SaveSlot();
		SoundManager.Instance.PlaySE(define.SoundOpenMenu);

		// The popup is closed through the UIManager rather than destroyed directly.
		GameObject.Find("UICanvas").GetComponent<UIManager>().ClosePopup(true);
	}

	// クリックイベント
	public void OnNo() {
		SoundManager.Instance.PlaySE(define.SoundMenuCommon);
		GameObject.Find("UICanvas").GetComponent<UIManager>().ClosePopup(true);
	}
}
