/*
 * Solves a slider puzzle in which each button moves through four heights. inputOrder holds each
 * button's current height index. After every tap it is compared with correctList at each index. A
 * full match shows _dummy, and 0.5 s later the event named in eventName is started and this object
 * removed.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;

public class GimmickAlleyGutterWoodScript : MonoBehaviour
{
    [SerializeField]
    private GameObject _dummy;

	[SerializeField]
	public List<int> correctList = new List<int>();

	[SerializeField]
	public List<int> inputOrder = new List<int>();

	/// <summary>
	/// Local Y for each height index: index 0 is -60 and index 3 is 120.
	/// </summary>
	public List<float> posYList = new List<float>(){-60f,0f,60f,120f};

	[SerializeField]
	public string eventName;

	private EventManager em;

	void Start(){
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();
	}

	/// <summary>
	/// Counts matches at each index; correctList must be at least as long as inputOrder, and an
	/// empty inputOrder counts as solved.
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
		}
		return isCurrect;

	}
		
	public void OnTap (int order) 
	{
		SoundManager.Instance.PlaySE(define.SoundPuzzleBtn3, 1.0f);
		int currentOrder = 0;
		// Wraps at the last index, which is 3 for four heights: 3 goes to 0, and 1 goes to 2,
		// which moves the button to Y 60.
		if (inputOrder [order] >= posYList.Count - 1) {
			currentOrder = 0;
		} else {
			currentOrder = inputOrder [order] + 1;
		}

		inputOrder [order] = currentOrder;

		GameObject selectObj = this.transform.FindChild ("Image/BTN_"+(order+1).ToString()).gameObject;
		selectObj.transform.localPosition = new Vector3 (selectObj.transform.localPosition.x, posYList[currentOrder],selectObj.transform.localPosition.z);

		if (JudgeCurrect ()) {
			_dummy.SetActive (true);
			Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => { 
				ClearNumber(eventName);
			});
		}
	}

	/// <summary>
	/// Only when SetEvent accepts the event is it started and the puzzle removed; otherwise the
	/// object stays and _dummy stays active.
	/// </summary>
	public void ClearNumber(string n){
		if(em.SetEvent(n)){
			em.StartEvent();
			Destroy (this.gameObject);
		}


	}

}
