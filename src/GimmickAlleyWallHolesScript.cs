/*
 * Runs a wall of four holes with an item trade chain. Tapping a hole blocks input with _dummy and
 * plays the cat's insert animation. After 1.5 s HoleAction applies that hole's rule to GameData
 * items: the first gives a bug, the second trades the bug for a chick, the fourth trades the chick
 * for a tadpole, and the third takes the tadpole and starts the clear event. _currentSts is worked
 * out again from flags and held items after every action.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;

public class GimmickAlleyWallHolesScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _dummy;
	[SerializeField]
	private GameObject _group;

	[SerializeField]
	public string eventName;

	private EventManager em;
	/// <summary>
	/// Puzzle progress, set only by SetCurrentStatus.
	/// </summary>
	private enum PROG
	{
		STATUS_NONE,              // 現在のステータスを判定
		STATUS_CLEAR_EGG,         // 卵が入っている
		STATUS_CLEAR_BUG,         // 幼虫が入っている
		STATUS_CLEAR_BIRD,        // 鳥の雛が入っている
		STATUS_CLEAR_FROG         // カエルのおたまじゃくしが入っている
	}

	[SerializeField]
	private PROG _currentSts;

	[SerializeField]
	public List<int> correctList = new List<int>();

	void Start(){
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();
		SetCurrentStatus();
	}

	/// <summary>
	/// Checks the furthest step first: the turtle flag gives FROG, then holding a tadpole gives
	/// BIRD, a chick BUG, a bug EGG, and nothing gives NONE.
	/// </summary>
	private void SetCurrentStatus()
	{
		if (GameData.Instance.GetEventFlg ("FLG_ALLEY_GET_ARCHIVE_TURTLE")) {
			_currentSts = PROG.STATUS_CLEAR_FROG;
		}
		else if (GameData.Instance.GetHasItem("item_panel_tadpole"))
		{
			_currentSts = PROG.STATUS_CLEAR_BIRD;
		}
		else if (GameData.Instance.GetHasItem("item_panel_chick"))
		{
			_currentSts = PROG.STATUS_CLEAR_BUG;
		}
		else if (GameData.Instance.GetHasItem("item_panel_bug"))
		{
			_currentSts = PROG.STATUS_CLEAR_EGG;
		}
		else
		{
			_currentSts = PROG.STATUS_NONE;
		}
	}

	private bool JudgeCurrect(){
		bool isCurrect = false;
		return isCurrect;

	}

	/// <summary>
	/// 穴ごと対応を書く
	/// </summary>
    private void HoleAction (int o)
    {
		switch(o){
		// The first hole gives a bug only in NONE, so it cannot be collected twice while any chain
		// item or the turtle flag is held.
		case 0:
			if(PROG.STATUS_NONE == _currentSts){
				GameData.Instance.SetItemFlg("item_panel_bug");
				SoundManager.Instance.PlaySE(define.SoundGetItem, 1.0f);
				GameObject.Find ("UICanvas").GetComponent<UIManager> ().DisplayFooter();
			}
			break;
		case 1:
			// Each trade needs the matching item to be the one held in GameData.SetItem; if it is
			// not, the tap does nothing.
			if(GameData.Instance.SetItem.Equals("item_panel_bug")){
				GameData.Instance.DeleteItemFlg("item_panel_bug");
				GameData.Instance.SetItemFlg("item_panel_chick");
				SoundManager.Instance.PlaySE(define.SoundGetItem, 1.0f);
				GameObject.Find ("UICanvas").GetComponent<UIManager> ().DisplayFooter();
			}
			break;
		case 2:
			// The third hole uses up the tadpole without a pickup sound and starts the clear event
			// only if SetEvent accepts it, keeping _dummy shown.
			if(GameData.Instance.SetItem.Equals("item_panel_tadpole")){
				GameData.Instance.DeleteItemFlg("item_panel_tadpole");
				//HeaderFooter更新
				GameObject.Find ("UICanvas").GetComponent<UIManager> ().DisplayFooter();
				if(em.SetEvent("EVENT_ALLEY_NARROW_HOLES_CLEAR")){
					_dummy.SetActive (true);
					em.StartEvent();
				}
			}
			break;
		case 3:
			if(GameData.Instance.SetItem.Equals("item_panel_chick")){
				GameData.Instance.DeleteItemFlg("item_panel_chick");
				GameData.Instance.SetItemFlg("item_panel_tadpole");
				SoundManager.Instance.PlaySE(define.SoundGetItem, 1.0f);
				GameObject.Find ("UICanvas").GetComponent<UIManager> ().DisplayFooter();
			}
			break;
		}
		// Runs after every hole, so the next tap sees the new items.
		SetCurrentStatus();
    }

    public void OnTap (int order)
    {
		// _dummy blocks further taps during the animation; FinishAnimation hides it again.
		_dummy.SetActive (true);
		SoundManager.Instance.PlaySE(define.SoundCatNail, 1.0f);
		// Example: order 2 addresses "BTN_3/Cat".
		_group.transform.FindChild ("BTN_"+(order+1).ToString()+"/Cat").gameObject.GetComponent<Animator> ().enabled = true;
		_group.transform.FindChild ("BTN_"+(order+1).ToString()+"/Cat").gameObject.GetComponent<Animator> ().Play ("Anim_cat_insert_to_hole",0,0f);
		Observable.Timer(TimeSpan.FromSeconds(1.5)).Subscribe(_ => { 
			FinishAnimation(order);
		});
    }

	public void FinishAnimation (int order)
	{
		// 共通
		_dummy.SetActive(false);
		// The Animator is turned off after each insert so it is ready to play again next time.
		_group.transform.FindChild ("BTN_"+(order+1).ToString()+"/Cat").gameObject.GetComponent<Animator> ().enabled = false;
		HoleAction(order);
	}
}
