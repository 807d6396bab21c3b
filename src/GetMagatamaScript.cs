/*
 * A pickup effect that rises 0.4 local units over one second with DOTween and destroys itself when
 * done. It turns to face the main camera every frame.
 */
using UnityEngine;
using DG.Tweening;

public class GetMagatamaScript : MonoBehaviour {
	private Camera targetCamera;   
	
	void Start () {
        targetCamera = GameObject.Find("CameraObject/Main Camera").GetComponent<Camera>();
        transform.DOLocalMoveY(transform.localPosition.y + 0.4f, 1).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
	}

	void Update () {
		transform.LookAt(targetCamera.transform.position);
	}
}
