/*
 * An offer to skip the move puzzle. No just closes the popup. Yes reports analytics code "31",
 * spends 5 magatama, restores the main camera and item icons, and starts the magatama clear event
 * if EventManager accepts it, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovePuzzleHintScript : MonoBehaviour
{

    void Start()
    {
    }

	public void OnMagatamaNo(){
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);
		Destroy( this.gameObject );
	}

    public void OnMagatamaYes()
    {
        GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendMagatamaEvent("31");
        
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);
        GameData.Instance.ReduceMagatama(5);
		GameObject.Find("Manager").GetComponent<EventManager>().SetMainCamera(true);
		GameObject.Find("UICanvas").GetComponent<UIManager>().SetUseItemIcon();

		if( GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_MAGATAMA_CLEAR_MOVE_PUZZLE") ){
        	GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
	   }
	    Destroy( this.gameObject );
    }
}
