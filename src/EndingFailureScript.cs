/*
 * Plays room music when the ending scene starts; FinishAnim then starts the configured event,
 * stopping BGM first, and destroys the scene object in every case.
 */
using UnityEngine;

public class EndingFailureScript : MonoBehaviour {
	private EventManager em;
	// 終了時に開始するイベント名
	[SerializeField] public string eventName = string.Empty;

	void Start () {
		em = GameObject.Find ("Manager").GetComponent<EventManager>();
		SoundManager.Instance.StopRoomBGM ();
		SoundManager.Instance.PlayRoomBGM ("509", 1.0f);
	}

	public void FinishAnim()
	{
		// em is cached in Start, so this relies on Start having run first.
		if (em.SetEvent (eventName)) {
			SoundManager.Instance.StopBGM ();
			em.StartEvent ();
		}
		Destroy (this.gameObject);
	}

	public void PlaySE(string sNo)
	{
		SoundManager.Instance.PlaySE (sNo, 1.0f);
	}

}
