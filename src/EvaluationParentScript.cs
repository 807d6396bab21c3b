/*
 * A five-star rating panel. Taps and drags from the IT_Gesture events are raycast through the UI
 * camera, and the name of the hit object, parsed as a number, sets how many of the child images
 * "1".."5" are lit. Confirming reads back the highest lit star. A rating below 4 opens the
 * review-mail prefab under UICanvas, and 4 or 5 opens the store prefab. Handlers are attached in
 * OnEnable and detached in OnDisable, so they only run while the panel is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class EvaluationParentScript : MonoBehaviour {

    [SerializeField]
    private GameObject ReviewBtn   = null;

	Camera camera;
	bool beingDragged;

	void OnEnable()
	{
        IT_Gesture.onDraggingE += OnDragging;
        IT_Gesture.onMultiTapE += OnMultiTap;
	}
	void OnDisable(){
        IT_Gesture.onDraggingE -= OnDragging;
        IT_Gesture.onMultiTapE -= OnMultiTap;
	}

	void Start () {
		camera = GameObject.Find("UICamera").GetComponent<Camera>();
	}

    void OnMultiTap(Tap tap)
    {
		Ray ray = camera.ScreenPointToRay(tap.pos);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)){
            // The hit collider's name must be an integer string, because int.Parse throws on
            // anything else.
            ChangeEvaluation(int.Parse(hit.transform.name));
		}
	}

	void OnDragging(DragInfo dragInfo){
		Ray ray = camera.ScreenPointToRay(dragInfo.pos);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)){
            ChangeEvaluation(int.Parse(hit.transform.name));
		}
	}

    public void ChangeEvaluation(int no)
    {
        // Any rating shows the review button. All five stars are cleared first, then 1..no are
        // lit, e.g. no = 3 lights stars 1, 2 and 3, and no = 0 leaves all of them off.
        ReviewBtn.SetActive(true);
		for (int i = 1; i <= 5; i++)
		{
			this.transform.FindChild(i.ToString()).GetComponent<Image>().enabled = false;
		}

		for (int i = 1; i <= no; i++)
		{
			this.transform.FindChild(i.ToString()).GetComponent<Image>().enabled = true;
		}
    }

    public void OnDecisionEvaluation()
    {
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1f);
        // Defaults to 1 when no star is lit. The scan goes down from 5 and stops at the first
        // image that is both active and enabled.
        int no = 1;
        for (int i = 5; i > 0; i--)
        {
            if (this.transform.FindChild(i.ToString()).GetComponent<Image>().isActiveAndEnabled)
            {
                no = i;
                break;
            }
        }
        
        // Ratings 1 to 3 go to mail and 4 to 5 go to the store.
        if (no < 4)
        {
            GameObject evObj = null;
            var prefab = Resources.Load<GameObject>("Prefabs/ED/PREFAB_REVIEW_MAIL");
            evObj = Instantiate(prefab, Vector3.zero,
                                       Quaternion.identity);
            evObj.name = "PREFAB_REVIEW_MAIL";
            evObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        }
        else
        {
            GameObject evObj = null;
            var prefab = Resources.Load<GameObject>("Prefabs/ED/PREFAB_REVIEW_STORE");
            evObj = Instantiate(prefab, Vector3.zero,
                                       Quaternion.identity);
            evObj.name = "PREFAB_REVIEW_STORE";
            evObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);

        }
    }

}
