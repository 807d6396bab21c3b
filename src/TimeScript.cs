/*
 * Popup that asks whether to move the time of day forward. Start fills in the localized buttons,
 * title, fixed text and a main line chosen by the current time zone. Yes starts eventName and
 * closes the popup only if EventManager accepts the event, and No closes it through the UI
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

using UniRx;
using System;


public class TimeScript : MonoBehaviour
{

	// 全てのコントロールのコンテナ
	[SerializeField]
	private GameObject _textObj = null;
	// テキスト２
	[SerializeField]
	private GameObject _fixTextObj = null;
	// タイトルの挿入口
	[SerializeField]
	private GameObject _title = null;
	// OPEN用
	[SerializeField]
	public string eventName;

	// EventManager
	private EventManager em;
	// テキスト
	private string onStr = string.Empty;
	// 固定数値のテキスト
	[SerializeField]
	public string fixTextStr = string.Empty;

	private string offStr = string.Empty;

	// 固定数値のテキスト 英語
	public string fixTextEngStr = string.Empty;

	// Use this for initialization
	void Start()
	{
		// em must be set here before OnCommit can use it.
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();
		// 文章などを挿入
		_textObj.GetComponent<Text> ().text = GetMainTextString ();

		if (Application.systemLanguage == SystemLanguage.Japanese) {
			// The YES and NO children are found by name on this object, not through serialized
			// fields.
			SetAtlasSprite.SetSprite (this.transform.FindChild ("YES").gameObject, "UI/UIAtlas", "btn_yes");
			SetAtlasSprite.SetSprite (this.transform.FindChild ("NO").gameObject, "UI/UIAtlas", "btn_no");
			this._fixTextObj.GetComponent<Text> ().text = this.fixTextStr;
			this._title.GetComponent<Text> ().text = "じかん";
		} else {
			SetAtlasSprite.SetSprite (this.transform.FindChild ("YES").gameObject, "UI/UIAtlas", "btn_yes_english");
			SetAtlasSprite.SetSprite (this.transform.FindChild ("NO").gameObject, "UI/UIAtlas", "btn_no_english");
			this._fixTextObj.GetComponent<Text> ().text = this.fixTextEngStr;
			this._title.GetComponent<Text> ().text = "TIME";
		}


	}
	// テキストの作成
	string GetMainTextString() {
		// Any time zone other than morning or evening leaves the main text empty.
		string returnStr = string.Empty;

		if (Application.systemLanguage == SystemLanguage.Japanese) {
			// Morning gives the line about morning to evening, and evening gives the line about
			// evening to night. The text uses rich-text color tags.
			switch (GameData.Instance.TimeZone) {
			case define.TimeZoneMorning:
				returnStr = "※時刻が<color=red>朝から夕方</color>になります";
				break;
			case define.TimeZoneEvening:
				returnStr = "※時刻が<color=red>夕方から夜</color>になります";
				break;
			}
		} else {
			switch (GameData.Instance.TimeZone) {
			case define.TimeZoneMorning:
				returnStr = "* Time will change <color=red>from morning to evening</color>";
				break;
			case define.TimeZoneEvening:
				returnStr = "* Time will change <color=red>from evening to night</color>";
				break;
			}
		}

		return returnStr;
	}

	public void OnClose()
	{
		GameObject.Find("UICanvas").GetComponent<UIManager>().ClosePopup(true);
	}

	public void OnCommit()
	{
		// The popup stays open if SetEvent rejects the event.
		if (em.SetEvent (eventName)) {
			em.StartEvent ();

			// ダイアログ削除
			Destroy (this.gameObject);
		}
	}
}
