/*
 * Destroys its own GameObject whenever DestoryPrefab is called.
 */
using UnityEngine;

public class DestroyPrefabScript : MonoBehaviour {

	public void DestoryPrefab()
	{
		Destroy (this.gameObject);
	}
}
