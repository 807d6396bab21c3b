/*
 * Each frame it checks the camera's yaw. Once the yaw is strictly between 210 and 250 degrees, it
 * tries to start EVENT_BACK_LADY_GHOST and removes this component so it fires only once.
 */
using UnityEngine;

public class PortraitLadyGhost : MonoBehaviour {

	private GameObject cameraObj;

	void Start () {
		cameraObj = GameObject.Find("CameraObject");
	}
	
	// Update is called once per frame
	void Update () {

		if(null == cameraObj){
			cameraObj = GameObject.Find("CameraObject");
			return;	// 初回はカメラの生成タイミングの問題で
		}

		if(210 < cameraObj.transform.localEulerAngles.y){
			if(cameraObj.transform.localEulerAngles.y < 250){

				if(GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_BACK_LADY_GHOST")){
					GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
				}

				// Destroys only this script; the GameObject it sits on stays.
				Destroy(this);
			}
		}
	}
}
