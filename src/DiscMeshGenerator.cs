/*
 * Builds a disc mesh as a triangle fan when the object wakes. The fan has a center vertex, sectors
 * × smoothness rim vertices placed through the polar grid's coordinates, and a copy of the first
 * rim vertex that closes the ring. The one mesh is given to both the filter and the collider, so
 * clicks hit exactly the drawn disc.
 */
using UnityEngine;

/// <summary>
/// Script used to generate a new disc-shaped mesh based on the parent script's dimensions and placement.
/// </summary>
[RequireComponent(typeof(GFPolarGrid))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshCollider))]
public class DiscMeshGenerator : MonoBehaviour
{
	private GFPolarGrid grid;

	//Automate the mesh-generation, but still save the values (in case we need to edit the mesh later).
	/// <summary>
	/// Create a simple disc mesh at awake, based on the grid's settings.
	/// </summary>
	void Awake()
	{
		grid = GetComponent<GFPolarGrid>();

		MeshFilter filter = GetComponent<MeshFilter>();
		MeshCollider meshCollider = GetComponent<MeshCollider>();

		Mesh mesh = new Mesh();
		mesh.Clear ();

		// For example, 4 sectors at smoothness 2 give 8 rim vertices, 10 vertices in total and 24
		// triangle indices.
		int triangleCount = grid.sectors * grid.smoothness;
		Vector3[] vertices = new Vector3[triangleCount + 2];
		vertices[0] = Vector3.zero;
		for (int i = 1; i <= triangleCount; i++)
		{
			vertices[i] = AssignVertex(i);
		}
		//Close the circle.
		vertices[triangleCount + 1] = vertices[1];
		mesh.vertices = vertices;

		int[] triangles = new int[triangleCount * 3];
		int pointer = 0;
		// Each triangle is (center, i+1, i). For the last triangle, i+1 is the closing copy of
		// vertex 1, so the indices never need to wrap. This order sets which face points forward.
		for (int i = 1; i <= triangleCount; i++)
		{
			triangles[pointer] = 0;
			triangles[pointer+1] = i+1;
			triangles[pointer+2] = i;

			pointer += 3;
		}
		mesh.triangles = triangles;

		Vector2[] uvs = new Vector2[vertices.Length];
		for (int i = 0; i < uvs.Length; i++)
		{
			// The UVs reuse each vertex's local x and y, so they are raw local positions.
			uvs[i] = new Vector2(vertices[i].x, vertices[i].y);
		}
		mesh.uv = uvs;

		mesh.RecalculateNormals();
		mesh.RecalculateBounds();

		filter.sharedMesh = mesh;
		meshCollider.sharedMesh = mesh;
	}

	private Vector3 AssignVertex(int i)
	{
		Vector3 result = new Vector3();

		if (grid.gridPlane == GridFramework.GridPlane.XY)
		{
			// size.x / radius places the rim in grid coordinates, and the other coordinate steps
			// by 1/smoothness, so each sector gets smoothness vertices. The last branch uses
			// size.z for the rim instead.
			result = new Vector3(grid.size.x / grid.radius, (float)i/(float)grid.smoothness, 0);
		}
		else if (grid.gridPlane == GridFramework.GridPlane.XZ)
		{
			result = new Vector3(grid.size.x / grid.radius, 0, (float)i/(float)grid.smoothness);
		}
		else
		{
			result = new Vector3(0, (float)i/(float)grid.smoothness, grid.size.z / grid.radius);
		}

		// GridToWorld gives a world point, and InverseTransformPoint brings it back into this
		// object's local space, because mesh vertices are local.
		return transform.InverseTransformPoint(grid.GridToWorld(result));
	}
}
