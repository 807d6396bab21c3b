/*
 * Holds six slot values, where 0 means empty and any other value is the number of the fruit placed
 * there. Fruit objects write these values through SetUseStatus when a drop snaps into a slot. Each
 * write re-runs the check. When exactly three slots are filled and all six values equal
 * correctList, it shows _dummy, clears CanTouchFlg and fires eventName one second later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UniRx;

public class GimmickHouseFruitsManageScript : MonoBehaviour
{
    [SerializeField] GameObject _dummy;
    [SerializeField] List<int> _useStatus;
    [SerializeField] public List<int> correctList;
    [SerializeField] public string eventName;
    EventManager em;

    /// <summary>
    /// Starts with six empty slots. Unity's serialization can replace these field values with those
    /// saved on the component.
    /// </summary>
    public GimmickHouseFruitsManageScript()
    {
        _useStatus = new List<int>() { 0, 0, 0, 0, 0, 0 };
        this.correctList = new List<int>();
    }

    void Start()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
    }

    /// <summary>
    /// correctList is compared across all six slots, so it needs six entries, with 0 where a slot
    /// must stay empty. For example {0,3,0,1,0,5} matches only fruits 3, 1 and 5 in slots 2, 4 and
    /// 6.
    /// </summary>
    private void JudgeCorrect()
    {
        // フルーツが３つでなければ判定しない
        if (this.GetUseStatusCount() != 3)
        {
            return;
        }

        Debug.Log("Finish");

        int count = 0;
        int resultCount = 0;
        foreach (var use in this._useStatus)
        {
            if (use == this.correctList[count])
            {
                resultCount++;
            }
            count++;
        }

        if (this._useStatus.Count == resultCount)
        {
            this._dummy.SetActive(true);
            GameData.Instance.CanTouchFlg = false;

            // １秒後にゲームモード終了
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                this.ClearNumber(eventName);
            });
        }
    }

    public int GetUseStatus(int idx)
    {
        return this._useStatus[idx];
    }

    /// <summary>
    /// idx is 0 to 5, and st is the fruit number, which must be nonzero to count as filled.
    /// </summary>
    public void SetUseStatus(int idx, int st)
    {
        this._useStatus[idx] = st;
        this.JudgeCorrect();
    }

    /// <summary>
    /// Counts the slots holding a nonzero value.
    /// </summary>
    public int GetUseStatusCount()
    {
        int count = 0;
        foreach (var use in this._useStatus)
        {
            if (use != 0)
            {
                count++;
            }
        }

        return count;
    }

    /**
	* ゲームクリア
	**/
    public void ClearNumber(string n)
    {
        // Touch is restored and this object destroyed only when SetEvent accepts the event.
        if (em.SetEvent(n) == true)
        {
            GameData.Instance.CanTouchFlg = true;
            em.StartEvent();
            Destroy(gameObject);
        }
    }
}
