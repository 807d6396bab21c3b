/*
 * Time-zone notice popup. It shows the localized title and text, turns on GameData's IsCanTimeZone
 * flag and asks the UI manager to show the header, all in Start.
 */
using UnityEngine;

using UnityEngine.UI;
using UniRx;


public class TimeZonePopScript : MonoBehaviour
{
	// 全てのコントロールのコンテナ
	[SerializeField]
	private GameObject _textObj = null;
	// タイトル
	[SerializeField]
	private GameObject _title = null;

	// タイトルの文字列
	[SerializeField]
	public string titleStr = string.Empty;

	// 表示の文字列
	[SerializeField]
	public string textStr = string.Empty;

	// タイトルの文字列　英語
	[SerializeField]
	public string titleStrEng = string.Empty;

	// 表示の文字列　英語
	[SerializeField]
	public string textStrEng = string.Empty;

    // Use this for initialization
    void Start()
    {
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			_textObj.GetComponent<Text> ().text = textStr;
			_title.GetComponent<Text> ().text = titleStr;
		}
		else
		{
			_textObj.GetComponent<Text> ().text = textStrEng;
			_title.GetComponent<Text> ().text = titleStrEng;
		}

		// This flag is set just by the popup appearing. It does not wait for any button press.
		GameData.Instance.IsCanTimeZone = true;

		GameObject.Find("UICanvas").GetComponent<UIManager>().DisplayHeader();

    }
}
