/*
 * Each tap cycles one slot of inputOrder through the values 1 to 6, shows the matching animal
 * sprite on that slot's button, and then compares the whole input with correctList. On a full
 * match it shows _dummy and clears CanTouchFlg, and one second later calls ClearNumber.
 * ClearNumber passes eventName to the EventManager that Start fetched from the "Manager" object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UniRx;

public class GimmickBusStopBagScript : MonoBehaviour
{
    [SerializeField] GameObject _dummy;
    [SerializeField] public string eventName; // success
    EventManager em;

    /// <summary>
    /// JudgeCurrect indexes this list by position in inputOrder, so it needs at least as many
    /// entries as inputOrder has slots.
    /// </summary>
    [SerializeField] public List<int> correctList = new List<int>();
    [SerializeField] public List<int> inputOrder = new List<int>();

    // Use this for initialization
    void Start()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
    }

    /// <summary>
    /// Counts the positions where the input equals the correct value and returns true only when
    /// every input slot matched. An empty inputOrder gives 0 == 0 and returns true.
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
        SoundManager.Instance.PlaySE(define.SoundPuzzleBtn2);

        int result = 1;
        // A slot at 6 wraps to 1, and any other value goes up by one. For example 3 becomes 4 and
        // 6 becomes 1, and a slot starting at 0 becomes 1.
        if (this.inputOrder[order] == 6)
        {
            result = 1;
        }
        else
        {
            result = this.inputOrder[order] + 1;
        }
        this.inputOrder[order] = result;

        // "D2" pads to two digits, so 4 gives the sprite busbag_animal_04. The button is named
        // from the zero-based order plus one, so order 0 uses BTN_1.
        string no = result.ToString("D2");
        GameObject obj = transform.FindChild("BTN_" + (order + 1) + "/Image").gameObject;
        SetAtlasSprite.SetSprite(obj, "Event/BusStopAtlas_2", "busbag_animal_" + no, false);
        obj.GetComponent<Image>().SetNativeSize();

        if (JudgeCurrect())
        {
            this._dummy.SetActive(true);
            GameData.Instance.CanTouchFlg = false;
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                this.ClearNumber(eventName);
            });
        }
    }

    public void ClearNumber(string n)
    {
        // The touch flag is restored and this object destroyed only when SetEvent accepts the
        // event; otherwise _dummy stays shown and touch stays disabled.
        if (em.SetEvent(n) == true)
        {
            GameData.Instance.CanTouchFlg = true;
            em.StartEvent();
            Destroy(gameObject);
        }
    }
}
