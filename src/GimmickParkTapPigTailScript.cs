/*
 * Each tap plays a sound, raises _tapCount and restarts the tail shake animation. It also shows
 * _dummy, which the timer hides half a second later. On the fifth tap, ClearAction sends eventName
 * to the EventManager half a second later.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UniRx;

public class GimmickParkTapPigTailScript : MonoBehaviour
{
    [SerializeField] GameObject _dummy;
    [SerializeField] GameObject _tapObj;
    [SerializeField] GameObject _eventObj;
    [SerializeField] public string eventName;
    EventManager em;

    [SerializeField]
    int _tapCount = 0;

    // Use this for initialization
    void Start()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
    }

    public void OnTap()
    {
        SoundManager.Instance.PlaySE(define.SoundPigTail);
        this._tapCount++;

        GameObject obj = this.transform.FindChild("Image").gameObject;
        obj.GetComponent<Animator>().enabled = true;
        // A normalized time of 0 restarts the clip from its first frame even if it is already
        // playing.
        obj.GetComponent<Animator>().Play("Anim_pig_tail_shake", 0, 0f);

        Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
        {
            FinishAnim();
        });

        _dummy.SetActive(true);

        // This matches only on exactly the fifth tap, so later taps do not schedule the event
        // again.
        if (_tapCount == 5)
        {
            Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
            {
                ClearAction();
            });
        }
    }

    public void FinishAnim()
    {
        _dummy.SetActive(false);
    }

    public void ClearAction()
    {
        // Nothing happens if SetEvent returns false.
        if(em.SetEvent(eventName) == true)
        {
            em.StartEvent();
        }  
    }
}
