/*
 * Each tap cycles one slot of inputOrder through the values 0 to 7 and shows that value's letter
 * in the button's Text child. The whole input is then compared with correctList. On a full match
 * it shows _dummy and clears CanTouchFlg, and one second later calls ClearNumber with eventName.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UniRx;

public class GimmickParkHippoBoxScript : MonoBehaviour
{
    [SerializeField]
    GameObject _dummy;

    [SerializeField]
    public List<int> correctList = new List<int>();

    /// <summary>
    /// Stores zero-based values, so correctList must use 0 to 7, not the map's keys.
    /// </summary>
    [SerializeField]
    public List<int> inputOrder = new List<int>();

    /// <summary>
    /// The keys run "1" to "8" and are looked up with the slot value plus one.
    /// </summary>
    public readonly Dictionary<string, string> textMap = new Dictionary<string, string>()
    {
        {"1", "H"},
        {"2", "E"},
        {"3", "O"},
        {"4", "Y"},
        {"5", "P"},
        {"6", "K"},
        {"7", "I"},
        {"8", "G"},
    };

    [SerializeField]
    public string eventName; // success

    EventManager em;

    // Use this for initialization
    void Start()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
    }

    /// <summary>
    /// Returns true only when each input slot equals correctList at the same index. An empty
    /// inputOrder returns true.
    /// </summary>
    bool JudgeCurrect()
    {
        bool ret = false;

        // ボタンの入力と配列の比較
        int count = 0;
        int resultCount = 0;
        foreach (var item in this.inputOrder)
        {
            if (item == this.correctList[count])
            {
                resultCount++;
            }
            count++;
        }

        if (this.inputOrder.Count == resultCount)
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    public void OnTap(int order)
    {
        SoundManager.Instance.PlaySE(define.SoundPuzzleBtn2);

        int result = 0;
        // A slot at 7 wraps to 0, and any other value goes up by one.
        if (this.inputOrder[order] == 7)
        {
            result = 0;
        }
        else
        {
            result = this.inputOrder[order] + 1;
        }
        this.inputOrder[order] = result;

        // For example, a value of 0 looks up key "1" and shows "H", and a value of 7 looks up "8"
        // and shows "G".
        string text = this.textMap[(result + 1).ToString()];
        GameObject obj = transform.FindChild("BTN_" + (order + 1) + "/Text").gameObject;
        obj.GetComponent<Text>().text = text;

        if (JudgeCurrect())
        {
            this._dummy.SetActive(true);
            GameData.Instance.CanTouchFlg = false;

            // １秒後にゲーム終了
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                this.ClearNumber(eventName);
            });
        }
    }

    public void ClearNumber(string n)
    {
        // Touch is restored, the event started and this object destroyed only when SetEvent
        // returns true.
        if (em.SetEvent(n) == true)
        {
            GameData.Instance.CanTouchFlg = true;
            em.StartEvent();
            Destroy(gameObject);
        }
    }
}
