/*
 * Confirm dialog for loading save data. Yes asks the title manager to load and then removes the
 * dialog; No only removes it.
 */
using UnityEngine;

public class SavedataLoadScript : MonoBehaviour {

	// クリックイベント
	public void OnSavedataLoad() {
		SoundManager.Instance.PlaySE(define.SoundOpenMenu);
		// 実際にセーブデータを取得する
		GameObject.Find("Manager").GetComponent<TitleManager>().LoadSaveData();
		// ダイアログ削除
		Destroy(this.gameObject);
	}

	// クリックイベント
	public void OnNo() {
		SoundManager.Instance.PlaySE(define.SoundMenuCommon);
		// ダイアログ削除
		Destroy(this.gameObject);
	}
}
