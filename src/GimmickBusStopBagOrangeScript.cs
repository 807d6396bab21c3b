/*
 * Checks a lock in which each button has a digit and a colour. OnTap cycles a button's digit from
 * 0 to 9 and shows the matching number sprite. OnTapColor cycles a colour index from 0 to 4 and
 * tints the button image. After either tap, both input lists are compared with their answer lists
 * at each index. When both match, _dummy shows and eventName's event starts 1 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;

public class GimmickBusStopBagOrangeScript : MonoBehaviour
{
    [SerializeField]
	private GameObject _dummy;
    
    [SerializeField]
	public List<int> correctList = new List<int>();

	[SerializeField]
	public List<int> correctColorList = new List<int>();

	[SerializeField]
	public List<int> inputOrder = new List<int>();

	[SerializeField]
	public List<int> inputColorOrder = new List<int>();

	/// <summary>
	/// Keyed by colour index plus one as a string, so index 0 reads key "1".
	/// </summary>
	public readonly Dictionary<string, Color> colorMap = new Dictionary<string, Color>()
	{
		{ "1", new Color(156.0f/255.0f,0f,1f)},			// 紫
		{ "2", new Color(1f,0f,0f)},					// 赤
		{ "3", new Color(0f,90.0f/255.0f,1f)},			// 青
		{ "4", new Color(1f,234.0f/255.0f,0f)},			// 黃
		{ "5", new Color(30.0f/255.0f,1f,0f)}			// 緑
	};

    [SerializeField]
    public string eventName;

	private EventManager em;

	void Start()
	{
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();
	}

    /// <summary>
    /// Index-by-index match count; correctList must be at least as long as inputOrder.
    /// </summary>
    private bool JudgeCurrect()
		{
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

	/// <summary>
	/// Same check for colours against correctColorList.
	/// </summary>
	private bool JudgeColorCurrect()
	{
		bool isCurrect = false;
		int i = 0;
		int currectNumber = 0;

		foreach (int j in inputColorOrder)
		{    
			if(j==correctColorList[i])
			{
				currectNumber++;
			}
			i++;
		}

		if (inputColorOrder.Count == currectNumber) {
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
		// Wraps 9 to 0; otherwise it adds one, e.g. 4 becomes 5 and shows sprite "num_02_5".
		if (inputOrder [order] == 9) {
			currentOrder = 0;
		} else {
			currentOrder = inputOrder [order] + 1;
		}

		inputOrder [order] = currentOrder;

		string s = currentOrder.ToString ();
		GameObject selectObj = this.transform.FindChild ("BTN_"+(order+1).ToString()+"/Image").gameObject;
		// イメージの切り替え
		SetAtlasSprite.SetSprite(selectObj, "UI/NumberAtlas", "num_02_"+ s); 
		// Resizes the Image to the new digit sprite's own size.
		selectObj.GetComponent<Image>().SetNativeSize();

		if (JudgeCurrect () && JudgeColorCurrect ()) {
			_dummy.SetActive (true);
			// A solve reached by a digit tap also blocks touch; ClearNumber turns it back on once
			// the event is accepted.
			GameData.Instance.CanTouchFlg = false;
			Observable.Timer(TimeSpan.FromSeconds(1.0)).Subscribe(_ => { 
				ClearNumber(eventName);
			});
		}
    }

	public void OnTapColor (int order)
	{
		SoundManager.Instance.PlaySE(define.SoundPuzzleBtn3, 1.0f);
		int currentOrder = 0;
		// Five colours, so index 4 wraps to 0.
		if (inputColorOrder [order] == 4) {
			currentOrder = 0;
		} else {
			currentOrder = inputColorOrder [order] + 1;
		}

		inputColorOrder [order] = currentOrder;

		// Colour taps tint the same BTN_n/Image that OnTap gives a digit sprite, so for a given
		// index the digit and its colour show on one image.
		GameObject selectObj = this.transform.FindChild ("BTN_"+(order+1).ToString()+"/Image").gameObject;
		// イメージの切り替え
		Color c = colorMap[(currentOrder+1).ToString ()];

		selectObj.GetComponent<Image>().color = c; 


		if (JudgeCurrect () && JudgeColorCurrect ()) {
			_dummy.SetActive (true);
			Observable.Timer(TimeSpan.FromSeconds(1.0)).Subscribe(_ => { 
				ClearNumber(eventName);
			});
		}
	}

	/// <summary>
	/// Only when SetEvent accepts the event are touch restored, the event started and the lock
	/// removed.
	/// </summary>
	public void ClearNumber(string n){
		if(em.SetEvent(n)){
			GameData.Instance.CanTouchFlg = true;
			em.StartEvent();
			Destroy (this.gameObject);
		}


	}
}
