/*
 * Swaps this object's renderer material, and falls back to the serialized default when null is
 * passed.
 */
using UnityEngine;

public class DefaultMaterial : MonoBehaviour
{
	[SerializeField] private Material default_material;

	//	Materialを切り替える
	public void SetMaterial( Material mate )
	{
		if( null == mate )
		{
			GetComponent <Renderer>().material = default_material;
		}
		else
		{
			GetComponent <Renderer>().material = mate;
		}
	}
}
