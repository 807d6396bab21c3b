using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class RotateCameraScript : MonoBehaviour {
	[SerializeField] // イベントの画像挿入
	private Image eventSprite = null;

	[SerializeField] // イベントマネージャー挿入口
	private EventManager eventManager = null;

	public float rotYSpeedModifier = -0.04f;
	private float orbitSpeedY;

	private bool isGhost = false; // 幽霊が出現したかどうか

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		var newRotY = transform.rotation.eulerAngles.y;

		var rot = (Quaternion.Euler (0, newRotY, 0) * 
			Quaternion.Euler (0, orbitSpeedY, 0));

		transform.rotation = rot;
		orbitSpeedY *= 1f - Time.deltaTime * 3;

		// 展望台とファーストクラスの部屋
		if (GameData.Instance.GetNowPlaceKey ().Equals ("ExhibitionI") ||
		    GameData.Instance.GetNowPlaceKey ().Equals ("Portrait")) {
			DisplayHand ();
		}

	}

	void OnEnable()
	{
		// Don't forget to register to the the various events !!!
		IT_Gesture.onDraggingE += OnDragging;
		orbitSpeedY = 0f;
	}

	// Unregister from the events
	void OnDisable()
	{
		IT_Gesture.onDraggingE -= OnDragging;
	}

	void OnDragging( DragInfo dragInfo )
	{
		if( eventSprite.enabled )
		{
			return;
		}
		if (!GameData.Instance.CanTouchFlg)
		{
			return;
		}
		// イベントやメニューが開かれたら増える放置カウントを0に戻す
		eventManager.stopSec = 0;

		if( dragInfo.isMouse && dragInfo.index == 1  ) // use this for mouse direct drag ( middle button drag )
		{
			OnMFDragging( dragInfo );
		}
		else // otherwise use this for normal touch-style orbiting
		{
			orbitSpeedY = dragInfo.delta.x * rotYSpeedModifier;
		}
	}
		
	private void OnMFDragging( DragInfo dragInfo ) // Example of mouse direct drag
	{
	}

	// 幽霊（手）を出現させる
	private void DisplayHand() {
		// 幽霊がまだ来ていない
		// 右回転でＸ移動量が5f以上で来る可能性がある
		if (!isGhost && 5f < orbitSpeedY) {
			GameData.Instance.SetEventFlg ("FLG_COMMON_HAND");
			// 出現確率
			var rnd = UnityEngine.Random.Range (0.0f, 1.0f);
			if (0.2f <= rnd) {
				return;
			}

			// ここからは幽霊が出現する
			isGhost = true;

			var handObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_HAND"), Vector3.zero, Quaternion.identity);
			// 生成した手のオブジェクトのParentをUICanvasに
			handObj.transform.SetParent (GameObject.Find ("UICanvas").transform, false);

			// 生成した手のオブジェクトの名前を変更
			handObj.name = "PREFAB_HAND";
		} 
		else if (!isGhost && orbitSpeedY < -5f){
			GameData.Instance.SetEventFlg ("FLG_COMMON_HAND");
			// 出現確率
			var rnd = UnityEngine.Random.Range (0.0f, 1.0f);
			if (0.2f <= rnd) {
				return;
			}

			// ここからは幽霊が出現する
			isGhost = true;

			var handObj = Instantiate (Resources.Load<GameObject> ("Prefabs/Common/PREFAB_HAND"), Vector3.zero, Quaternion.identity);
			// 生成した手のオブジェクトのParentをUICanvasに
			handObj.transform.SetParent (GameObject.Find ("UICanvas").transform, false);

			// 生成した手のオブジェクトの名前を変更
			handObj.name = "PREFAB_HAND";

			// 画像を反転させる
			handObj.transform.SetEulerAnglesY (180);
		}
	}
}
