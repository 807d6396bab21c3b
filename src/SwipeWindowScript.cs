/*
 * Lets the player drag a glass panel sideways with a drag gesture. A drag starts only when the ray
 * from the UI camera hits this object's own collider. FixedUpdate then follows the cursor along x
 * only and stops if the panel moves right of where it started. Once it slides far enough left, an
 * event flag is set, the open event starts and the parent object is destroyed. A multi-tap on any
 * collider sets a text event.
 */
using UnityEngine;

public class SwipeWindowScript : MonoBehaviour {

	private bool beingDragged = false;
	private Camera camera;
	private Vector3 screenPoint;
	private Vector3 offset;
	/// <summary>
	/// The right-hand limit for the drag, recorded in Start.
	/// </summary>
	private float startPosX;

	void OnEnable()
	{
		IT_Gesture.onDraggingStartE += OnDraggingStart;
		IT_Gesture.onDraggingEndE += OnDraggingEnd;
		IT_Gesture.onMultiTapE += OnMultiTap;
	}
	void OnDisable()
	{
		IT_Gesture.onDraggingStartE -= OnDraggingStart;
		IT_Gesture.onDraggingEndE -= OnDraggingEnd;
		IT_Gesture.onMultiTapE -= OnMultiTap;
	}

	// Use this for initialization
	void Start () {
		camera = GameObject.Find ("UICamera").GetComponent<Camera> ();
		this.startPosX = this.transform.position.x;
	}

	void OnDraggingStart( DragInfo dragInfo )
	{
		// This hit test uses the UI camera, but the follow offset below uses the main camera.
		Ray ray = this.camera.ScreenPointToRay( dragInfo.pos );
		RaycastHit hitInfo;
		if( Physics.Raycast( ray, out hitInfo, Mathf.Infinity ) && hitInfo.collider.gameObject.transform == transform )
		{
			SoundManager.Instance.PlaySE(define.SoundSqueaking);
			this.beingDragged = true;
			this.screenPoint = Camera.main.WorldToScreenPoint(transform.position);
			// The offset keeps the grab point under the cursor instead of snapping the panel's
			// center to it.
			this.offset = this.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.screenPoint.z));
		}
	}

	void OnDraggingEnd(DragInfo dragInfo)
	{
		beingDragged = false;
	}

	void FixedUpdate()
	{
		if( beingDragged )
		{
			DragObject ();
		}
	} 

	private void DragObject() {
		// While touch is disabled, the drag stays active but the panel does not move.
		if (!GameData.Instance.CanTouchFlg)
		{
			return;
		}

		Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.screenPoint.z);
		Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + this.offset;
		// Only x follows the cursor. The y and z values are kept as they are.
		cursorPosition.y = this.transform.position.y;
		cursorPosition.z = this.transform.position.z;

		// 限界突破していたら移動しない
		if (this.startPosX < cursorPosition.x) {
			this.beingDragged = false;
			return;
		}

		// スワイプで移動出来る設定にした
		this.transform.position = cursorPosition;

		SoundManager.Instance.PlaySE(define.SoundSqueaking);

		// 移動しきったらイベント開始
		if (this.transform.localPosition.x < -515) {
			GameData.Instance.SetEventFlg ("FLG_EXHIBITION_II_OPEN_GLASS_CASE");
			if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_EXHIBITION_II_OPEN_GRASS")) {
				GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
			}

			// The parent is destroyed even if SetEvent rejects the event.
			Destroy (this.transform.parent.gameObject);
		}
	}
		
	void OnMultiTap( Tap tap )
	{
		Ray ray = Camera.main.ScreenPointToRay( tap.pos );
		RaycastHit hitInfo;
		if( Physics.Raycast( ray, out hitInfo, Mathf.Infinity ) )
		{
			// Only sets the text event and does not call StartEvent. Any collider hit triggers it.
			GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("TEXT_EXHIBITION_II_GLASS");
		}
	}
}
