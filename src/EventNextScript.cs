/*
 * Moves the EventManager's event sequence on by one step as soon as the object holding this script
 * starts.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

/// <summary>
/// イベント終了時（完了時）にイベントをスタートさせる
/// </summary>
public class EventNextScript : MonoBehaviour {

	void Start () {
		GameObject.Find ("Manager").GetComponent<EventManager> ().AdvanceEvent();
	}
}
