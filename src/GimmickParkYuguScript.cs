/*
 * A three-button gimmick. Each tap moves button "BTN_n" to its fixed spot in posMap and disables
 * it. The third counted tap shows the dummy object and starts the event named in eventName. em is
 * only fetched in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GimmickParkYuguScript : MonoBehaviour
{
    [SerializeField]
    GameObject _dummy = null;

    [SerializeField]
    GameObject _group = null;

    [SerializeField]
    int _removeCnt  = 0;

    public readonly Dictionary<string, Vector3> posMap = new Dictionary<string, Vector3>()
    {
        {"1", new Vector3(-460f, -230f, 0f)},
        {"2", new Vector3(430f, -320f, 0f)},
        {"3", new Vector3(490f, -130f, 0f)}
    };

    [SerializeField]
    public string	eventName = null;
    private EventManager em = null;

	void Start()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();

    }

    public void OnTap(int order)
    {
        SoundManager.Instance.PlaySE(define.SoundPuzzleBtn3, 1f);
        
		//　順番取得して座標修正
		string orderStr = (order + 1).ToString();
		// order is zero-based, e.g. order 0 gives key "1" and position (-460, -230); only keys
		// "1".."3" exist.
		Vector3 pos = this.posMap[orderStr];

        GameObject btn = _group.transform.FindChild("BTN_" + orderStr).gameObject;
        btn.transform.localPosition = pos;
        btn.GetComponent<Button>().interactable = false;
        btn.GetComponent<Image>().raycastTarget = false;

        _removeCnt++;

        // _removeCnt is serialized, so its starting value can come from the inspector; the trigger
        // fires only when the count equals exactly 3.
        if (_removeCnt == 3)  {
            _dummy.SetActive(true);            
            this.ClearNumber(eventName);
        }

    }

	public void ClearNumber( string n ){
		// The event starts only if SetEvent accepts the name.
		if( em.SetEvent(n) ){
            em.StartEvent();
        }
	}
}
