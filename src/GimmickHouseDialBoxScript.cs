/*
 * Each tap turns one dial slot of inputOrder through the digits 0 to 9 and shows the digit sprite
 * on that slot's button. The whole input is then compared with correctList. On a full match it
 * shows _dummy and clears CanTouchFlg, and half a second later calls ClearNumber. ClearNumber
 * passes eventName to the EventManager fetched from "Manager" in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UniRx;

public class GimmickHouseDialBoxScript : MonoBehaviour
{
    [SerializeField] GameObject _dummy;
    [SerializeField] public string eventName; // success
    EventManager em;

    /// <summary>
    /// Indexed by position in inputOrder, so it needs at least as many entries as there are dial
    /// slots.
    /// </summary>
    [SerializeField] public List<int> correctList = new List<int>();
    [SerializeField] public List<int> inputOrder = new List<int>();

    // Use this for initialization
    void Start()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
    }

    /// <summary>
    /// Returns true only when every input slot equals the correct value at the same index. An empty
    /// inputOrder also returns true.
    /// </summary>
    private bool JudgeCurrect()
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
        SoundManager.Instance.PlaySE(define.SoundSearchFile);

        int result = 0;
        // A slot at 9 wraps to 0, and any other value goes up by one. For example 8 becomes 9 and
        // 9 becomes 0.
        if (this.inputOrder[order] == 9)
        {
            result = 0;
        }
        else
        {
            result = this.inputOrder[order] + 1;
        }
        this.inputOrder[order] = result;

        // The plain digit makes names such as num_02_7, with no padding.
        string resultText = result.ToString();
        GameObject obj = transform.FindChild("BTN_" + (order + 1) + "/Image").gameObject;
        SetAtlasSprite.SetSprite(obj, "UI/NumberAtlas", "num_02_" + resultText, false);

        if (JudgeCurrect())
        {
            this._dummy.SetActive(true);
            // This stays false until ClearNumber's SetEvent succeeds.
            GameData.Instance.CanTouchFlg = false;
            Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
            {
                this.ClearNumber(eventName);
            });
        }
    }

    public void ClearNumber(string n)
    {
        // Only when the event is accepted are touch restored, the event started and this object
        // destroyed.
        if (em.SetEvent(n) == true)
        {
            GameData.Instance.CanTouchFlg = true;
            em.StartEvent();
            Destroy(gameObject);
        }
    }
}
