/*
 * Shows where a cursor point aligns on this grid while the mouse is held on the object's collider.
 * Update raycasts the cursor against this collider only and stores the hit point. The gizmos draw
 * that raw point in green and its AlignVector3 result for the given scale in red.
 */
using UnityEngine;

/// <summary>
/// Use to highlight the aligned position of an engine (with no Transform) on a grid, on its plane.
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(GFGrid))]
public class PointDebug : MonoBehaviour
{
	public Vector3 scale = new Vector3(1, 2, 1);

	bool debugPoints = false;
	Vector3 point;
	Collider col;
	GFGrid grid;

	private void Awake()
	{
		col = GetComponent<Collider>();
		grid = GetComponent<GFGrid>();
	}

	private void OnMouseDown()
	{
		debugPoints = true;
	}

	private void OnMouseUp()
	{
		debugPoints = false;
	}

	private void Update()
	{
		if (!debugPoints) return;

		RaycastHit hit;
		col.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity);
		// On a miss, hit.collider stays null, so the object's own position is used instead.
		point = hit.collider != null ? hit.point : transform.position;
	}

	private void OnDrawGizmos()
	{
		//Debug points.
		if (!debugPoints) return;
		
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(point, 0.3f);

		Gizmos.color = Color.red;
		Gizmos.DrawSphere(grid.AlignVector3(point, scale), 0.3f);
	}
}
