/*
 * Closes a full-text popup. The first OnNext plays the end animation and, one second later through
 * a UniRx timer, advances the event and destroys the popup. isClosing turns later calls into
 * no-ops.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class FullTextScript : MonoBehaviour
{
    private bool isClosing = false;

    public void OnNext()
    {
        // 閉じている途中なら何もしない
        if (isClosing)
        {
            return;
        }
        isClosing = true;

        // アニメーションしてポップ閉じる
        var animator = this.GetComponent<Animator>();
        animator.Play("Anim_full_text_end", 0, 0.0f);

        //1秒後にイベント次へ
        Observable.Timer(TimeSpan.FromSeconds(1))
               .Subscribe(_ =>
               {
                   GameObject.Find("Manager").GetComponent<EventManager>().AdvanceEvent();
                   Destroy(this.gameObject);
               });
    }
}
