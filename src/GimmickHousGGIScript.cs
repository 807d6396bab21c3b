/*
 * Runs a pick-one-button choice. Start hides _dummy after one second and disables every button
 * whose index GameData has already recorded. A tap disables and records that button. Order 3 is
 * the winning pick and fires eventSuccessName. Any other pick shows the miss message, and after
 * one second ActionMiss restores the buttons, unless three picks are now recorded, in which case
 * eventFailName fires instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class GimmickHousGGIScript : MonoBehaviour
{
    [SerializeField] GameObject _dummy;
    [SerializeField] GameObject _group;
    [SerializeField] GameObject _missMsg;
    
    [SerializeField] public string eventFailName;
    [SerializeField] public string eventSuccessName;

    EventManager em;

    void Start()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();

        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            _dummy.SetActive(false);
        });

        this.InitBtn();
    }

    /**
    * 初期ボタン管理
    ***/
    private void InitBtn()
    {
        // GameData holds zero-based orders, so a stored 2 disables BTN_3.
        foreach (int status in GameData.Instance.GetFishSelectDataList())
        {
            GameObject btn = _group.transform.FindChild("BTN_" + (status + 1)).gameObject;
            btn.GetComponent<Button>().interactable = false;
        }

        
    }

    public void OnTap(int order)
    {
        // 押したボタンを使用不可
        GameObject btn = _group.transform.FindChild("BTN_" + (order + 1)).gameObject;
        btn.GetComponent<Button>().interactable = false;

        // 状態保持
        GameData.Instance.SetFishSelectData(order);

        // 当たりのお魚
        if (order == 3)
        {
            _dummy.SetActive(true);

            // 「ぴんぽーん」
            SoundManager.Instance.PlaySE(define.SoundPingPon);

            Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
            {
                this.ActionResult(this.eventSuccessName);
            });

            return;
        }

        // 間違い
        SoundManager.Instance.PlaySE(define.SoundBatsu);

        // Hiding the group and showing _dummy blocks further taps until ActionMiss or a result
        // event.
        _group.SetActive(false);
        _missMsg.SetActive(true);

        _dummy.SetActive(true);

        // The count includes the pick just recorded above. For example, the third wrong pick makes
        // it 3 and goes to the fail event instead of a retry.
        if (GameData.Instance.GetFishSelectDataList().Count == 3)
        {
            _dummy.SetActive(true);
            // 「パパーン」
            SoundManager.Instance.PlaySE(define.SoundCancel);

            Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
            {
                this.ActionResult(this.eventFailName);
            });

            return;
        }

        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            this.ActionMiss();
        });
    }

    /**
    * 遷移
    ***/
    public void ActionResult(string n)
    {
        // Nothing happens when SetEvent returns false, and _dummy stays shown.
        if (em.SetEvent(n) == true)
        {
            em.StartEvent();
        }
    }

    /**
    * エラーアクション
    ***/
    public void ActionMiss()
    {
        _group.SetActive(true);
        _missMsg.SetActive(false);
        _dummy.SetActive(false);
    }
}
