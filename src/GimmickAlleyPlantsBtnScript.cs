/*
 * Checks a tap-order puzzle. Each tap adds the button's 1-based number to inputOrder and disables
 * that button. Once as many taps as correctList holds are in, it compares them at each index. A
 * wrong order clears the input and enables the buttons again. A right order blocks touch, plays
 * the Animator and starts eventName's event 0.5 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;

public class GimmickAlleyPlantsBtnScript : MonoBehaviour
{
    [SerializeField]
    private GameObject _dummy;

	[SerializeField]
	public string eventName;

	private EventManager em;

	[SerializeField]
	public List<int> correctList = new List<int>();

	[SerializeField]
	public List<int> inputOrder = new List<int>();

	void Start(){
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();
	}
    
	/// <summary>
	/// Besides returning the result, a mismatch resets the puzzle through InitStatus, so OnTap
	/// needs no reset of its own.
	/// </summary>
	private bool JudgeCurrect(){
		bool isCurrect = false;
		int i = 0;
		int currectNumber = 0;

		foreach (int j in inputOrder)
		{   
				if(j==correctList[i])
				{
					currectNumber++;
				}
				i++;
		}

			if (inputOrder.Count == currectNumber) {
				isCurrect = true;
			}else{
				isCurrect = false;
			InitStatus();
			}

			return isCurrect;

	}

		/// <summary>
		/// Clears all input and enables every child whose name contains "BTN_".
		/// </summary>
		void InitStatus(){
			inputOrder.Clear();
			foreach ( Transform child in transform  )
			{
				if(child.gameObject.name.Contains("BTN_")){
					child.gameObject.GetComponent<Button>().interactable = true;
				}
			}
		}
		
    public void OnTap (int order)
    {
		SoundManager.Instance.PlaySE(define.SoundPuzzleBtn, 1.0f);
		// Stored 1-based: tapping order 0 records 1 and disables BTN_1, so one button cannot be
		// entered twice in one attempt.
		inputOrder.Add(order+1);
		GameObject selectObj = this.transform.FindChild ("BTN_"+(order+1).ToString()).gameObject;
		selectObj.gameObject.GetComponent<Button> ().interactable = false;

		// Checks only once the input is as long as the answer.
		if (inputOrder.Count != correctList.Count) {
			return;
		}

		// 正解判定
		if (JudgeCurrect ()) {
			_dummy.SetActive (true);
			GameData.Instance.CanTouchFlg = false;
			GetComponent<Animator>().enabled = true;
			Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => { 
				ClearNumber();
			});
		}
    }

	/// <summary>
	/// Touch is turned back on only when SetEvent accepts the event, and the event starts before
	/// this object is removed.
	/// </summary>
	public void ClearNumber(){
		if(em.SetEvent(eventName)){
			GameData.Instance.CanTouchFlg = true;
			em.StartEvent();
			Destroy (this.gameObject);
		}


	}
}
