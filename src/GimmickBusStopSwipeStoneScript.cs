/*
 * Lets the player slide this object to the right by dragging. While enabled it listens to
 * IT_Gesture drag start and end. A start whose ray from UICamera hits a collider sets
 * beingDragged, and FixedUpdate then moves the object with the pointer along x only. Once local x
 * passes 310 the drag stops. Releasing past that point sends eventName to the EventManager found
 * in Start.
 */
using UnityEngine;

public class GimmickBusStopSwipeStoneScript : MonoBehaviour
{

    [SerializeField] bool beingDragged;
    [SerializeField] Camera camera;
    [SerializeField] Vector3 screenPoint;
    [SerializeField] Vector3 offset;

    [SerializeField] private float startPosX;
    [SerializeField] public string eventName;
    EventManager em;
    [SerializeField] GameObject tapObj;

    #region "MonoBehaviour"
    /// <summary>
    /// The handlers are added on enable and removed on disable, so the static gesture events stop
    /// calling into this object once it is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        IT_Gesture.onDraggingStartE += OnDraggingStart;
        IT_Gesture.onDraggingEndE += OnDraggingEnd;
    }

    void OnDisable()
    {
        IT_Gesture.onDraggingStartE -= OnDraggingStart;
        IT_Gesture.onDraggingEndE -= OnDraggingEnd;
    }

    public void OnDown()
    {
    }

    public void OnUp()
    {
    }
    #endregion

    void Start()
    {
        camera = GameObject.Find("UICamera").GetComponent<Camera>();
        em = GameObject.Find("Manager").GetComponent<EventManager>();

        startPosX = this.transform.position.x;
    }

    void OnDraggingStart(DragInfo dragInfo)
    {
        RaycastHit hit;
        Ray ray = camera.ScreenPointToRay(dragInfo.pos);

        // The drag starts when the ray hits any collider; the hit object is not compared with this
        // transform.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            beingDragged = true;
            screenPoint = camera.WorldToScreenPoint(transform.position);
            // offset keeps the gap between the object and the pointer in world space at the
            // object's screen depth, so the object does not jump to the pointer.
            offset = transform.position - camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

            SoundManager.Instance.PlaySE(define.SoundSlideStone);
        }
    }

    void OnDraggingEnd(DragInfo dragInfo)
    {
        beingDragged = false;

        // If SetEvent returns false, nothing further happens and the stone stays where it is.
        if (this.transform.localPosition.x > 310)
        {
            if(em.SetEvent(eventName) == true)
            {
                em.StartEvent();
            } 
            return;
        }
    }

    void FixedUpdate()
    {
        if (beingDragged)
        {
            DragObject();
        }
    }

    void DragObject()
    {
        if (!GameData.Instance.CanTouchFlg)
        {
            return;
        }

        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 newPosition = camera.ScreenToWorldPoint(mousePos) + offset;
        newPosition.y = transform.position.y;
        newPosition.z = transform.position.z;

        // Pulling left of the start x ends the drag without moving the object, and a new drag is
        // needed to continue.
        if(startPosX > newPosition.x){
            beingDragged = false;
            return;
        }

        // This tests the position before the move, so the object can end one step past 310. Past
        // 240 the tap object appears while the drag continues, and past 310 the drag stops for
        // good.
        if (this.transform.localPosition.x > 310)
        {
            beingDragged = false;
            this.tapObj.SetActive(true);
            return;
        }

        if (this.transform.localPosition.x > 240)
        {
            this.tapObj.SetActive(true);
        }

        transform.position = newPosition;
    }

    void OnMultiTap(Tap t)
    {
    }
}
