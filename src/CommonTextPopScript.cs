/*
 * Popup that shows its configured Japanese or English text when it starts, can start a named story
 * event, and closes through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonTextPopScript : MonoBehaviour {
	[SerializeField] public string jpnStr = string.Empty;
	[SerializeField] public string engStr = string.Empty;

	[SerializeField] GameObject _textObj;
	[SerializeField] public string eventName;
	private EventManager em;

	void Start () {

		// Any system language other than Japanese gets the English string.
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			_textObj.GetComponent<Text>().text = jpnStr;
		}
		else{
			_textObj.GetComponent<Text>().text = engStr;
		}

		// イベント開始
		if (string.IsNullOrEmpty (eventName))
			return;
		
		em = GameObject.Find ("Manager").GetComponent<EventManager>();
		if (em.SetEvent (eventName)) {
			em.StartEvent ();
		}

	}

	public void OnClose()
	{
		GameObject.Find ("UICanvas").GetComponent<UIManager>().ClosePopup(true);
	}

}
