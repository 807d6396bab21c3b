/*
 * Each tap plays a sound, raises _tapCount and shows a hole sprite numbered by that count. It also
 * shows the hand image and _dummy, and FinishAnim hides both half a second later. On the third tap
 * the tap target is hidden, and half a second later _eventObj is activated.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class GimmickBusStopBreakDustScript : MonoBehaviour
{
    [SerializeField] GameObject _dummy;
    [SerializeField] GameObject _tapObj;
    [SerializeField] GameObject _eventObj;
    [SerializeField] int _tapCount = 0;

    // Use this for initialization
    void Start()
    {
    }

    public void OnTap()
    {
        SoundManager.Instance.PlaySE(define.SoundCatNail);
        this._tapCount++;

        GameObject obj = this.transform.FindChild("Dust").gameObject;
        obj.transform.FindChild("Hole").gameObject.SetActive(true);
        // The sprite name appends the count after a fixed "0", so tap 1 gives busgarbage_ana_01
        // and tap 3 gives busgarbage_ana_03.
        SetAtlasSprite.SetSprite(obj.transform.FindChild("Hole").gameObject, "Event/BusStopAtlas_1", "busgarbage_ana_0" + _tapCount, false);
        obj.transform.FindChild("Hole").gameObject.GetComponent<Image>().SetNativeSize();

        obj.transform.FindChild("Hand").gameObject.SetActive(true);
        Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
        {
            FinishAnim();
        });

        _dummy.SetActive(true);

        // This test matches only on exactly the third tap, so the event object is switched on
        // once.
        if (_tapCount == 3)
        {
            _tapObj.SetActive(false);
            Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
            {
                _eventObj.SetActive(true);
            });
        }
    }

    /// <summary>
    /// Runs from the half-second timer, and hiding _dummy and the hand lets the next tap through.
    /// </summary>
    public void FinishAnim()
    {
        _dummy.SetActive(false);
        this.transform.FindChild("Dust/Hand").gameObject.SetActive(false);
    }
}
