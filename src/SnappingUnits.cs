/*
 * ブロックパズルのブロック: dragged with the gestures through UICamera, snapped to the grid's
 * nearest cell when dropped, sent back where it came from when it lands on another block, and
 * then the parent's CorrectValueScript checks the puzzle. IsCollectPosition is true on its
 * correct cell.
 */
using UnityEngine;
using System.Collections;

public class SnappingUnits : MonoBehaviour
{
	[SerializeField] private GFGrid grid;
	// 正解のセル(親から見た位置)
	[SerializeField] private Vector3 collectPosition;

	private Camera uiCamera;
	private CorrectValueScript correctValue;
	private bool beingDragged = false;
	private bool intersecting = false;
	private Vector3 startPosition;

	void Awake()
	{
		GetComponentInChildren<IntersectionTrigger>().SetSnappingScript(this);
		correctValue = transform.parent.GetComponent<CorrectValueScript>();
	}

	void OnEnable()
	{
		uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
		IT_Gesture.onDraggingStartE += OnDraggingStart;
		IT_Gesture.onDraggingE += OnDragging;
		IT_Gesture.onDraggingEndE += OnDraggingEnd;
	}

	void OnDisable()
	{
		IT_Gesture.onDraggingStartE -= OnDraggingStart;
		IT_Gesture.onDraggingE -= OnDragging;
		IT_Gesture.onDraggingEndE -= OnDraggingEnd;
	}

	public void SetIntersecting(bool flg)
	{
		intersecting = flg;
	}

	// 正解の位置にあるか
	public bool IsCollectPosition()
	{
		return Vector3.Distance(transform.localPosition, collectPosition) < 0.1f;
	}

	void OnDraggingStart(DragInfo dragInfo)
	{
		// 同時に一つだけ動かす
		if (correctValue.dragObject)
		{
			return;
		}
		RaycastHit hit;
		if (Physics.Raycast(uiCamera.ScreenPointToRay(dragInfo.pos), out hit) && hit.collider.gameObject == gameObject)
		{
			beingDragged = true;
			correctValue.dragObject = true;
			startPosition = transform.position;
		}
	}

	void OnDragging(DragInfo dragInfo)
	{
		if (!beingDragged)
		{
			return;
		}
		Vector3 point = uiCamera.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 0));
		transform.position = new Vector3(point.x, point.y, transform.position.z);
	}

	void OnDraggingEnd(DragInfo dragInfo)
	{
		if (!beingDragged)
		{
			return;
		}
		beingDragged = false;
		correctValue.dragObject = false;
		transform.position = grid.AlignVector3(transform.position, transform.lossyScale);
		StartCoroutine(CheckDrop());
	}

	// 重なりの判定が出てから確認する
	IEnumerator CheckDrop()
	{
		yield return null;
		if (intersecting)
		{
			transform.position = startPosition;
			intersecting = false;
		}
		correctValue.CheckCorrect();
	}
}
