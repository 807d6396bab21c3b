/*
 * Yes/No popup for the final rooftop choice. Start fills in the localized title, text and button
 * images and finds the EventManager. OnCommit plays the success or failure event depending on the
 * stage's selection, and OnForward always plays the success event.
 */
using UnityEngine;
using UnityEngine.UI;

using UniRx;



public class RoofLastComfirmPopScript : MonoBehaviour
{

	// 全てのコントロールのコンテナ
	[SerializeField]
	private GameObject _textObj = null;
	// タイトルテキスト
	[SerializeField]
	private GameObject _titleObj = null;

	// YESボタン
	[SerializeField]
	private GameObject _yesBtn = null;

	// NOボタン
	[SerializeField]
	private GameObject _noBtn = null;

	// タイトルの文字列
	[SerializeField]
	public string titleStr = string.Empty;

	// 表示の文字列
	[SerializeField]
	public string textStr = string.Empty;

	// タイトルの文字列 英語
	[SerializeField]
	public string titleStrEng = string.Empty;

	// 表示の文字列 英語
	[SerializeField]
	public string textStrEng = string.Empty;

	// イベント名 成功
	[SerializeField]
	public string eventNameSuccess = string.Empty;

	// イベント名 失敗
	[SerializeField]
	public string eventNameFailure = string.Empty;

	// EventManager
	private EventManager em;

    // Use this for initialization
    void Start()
    {
		// em is set only here, so OnCommit and OnForward depend on Start having run first.
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();

		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			_titleObj.GetComponent<Text> ().text = titleStr;
			_textObj.GetComponent<Text> ().text = textStr;
			SetAtlasSprite.SetSprite(_yesBtn, "UI/UIAtlas", "btn_yes", true);
			SetAtlasSprite.SetSprite(_noBtn, "UI/UIAtlas", "btn_no", true);
		}
		else
		{
			_titleObj.GetComponent<Text> ().text = titleStrEng;
			_textObj.GetComponent<Text> ().text = textStrEng;
			SetAtlasSprite.SetSprite(_yesBtn, "UI/UIAtlas", "btn_yes_english", true);
			SetAtlasSprite.SetSprite(_noBtn, "UI/UIAtlas", "btn_no_english", true);
		}
    }

    /// <summary>
    /// Closing plays the cancel sound and removes only this popup. No event is set.
    /// </summary>
    public void OnClose()
    {
		SoundManager.Instance.PlaySE(define.SoundCancel);
		Destroy(this.gameObject);
    }

    public void OnCommit()
    {
		// 最終決定音
		SoundManager.Instance.PlaySE(define.SoundLastDecide);

		// The stage object is found by its exact name. Its selNo decides the result.
		var roofLast = GameObject.Find ("PREFAB_ROOF_LAST_STAGE").gameObject.GetComponent<GimmickRoofLastScript> ();
		// Only selection 0 counts as success. Any other value plays the failure event.
		if (0 == roofLast.selNo) {
			// StartEvent runs only when SetEvent reports that the event was accepted.
			if (em.SetEvent (eventNameSuccess)) {
				em.StartEvent ();
			}
		} else {
			if (em.SetEvent (eventNameFailure)) {
				em.StartEvent ();
			}
		}
    }

	/// <summary>
	/// Skips the selection check and always tries the success event.
	/// </summary>
	public void OnForward()
	{
		if (em.SetEvent (eventNameSuccess)) {
			em.StartEvent ();
		}
	}
}
