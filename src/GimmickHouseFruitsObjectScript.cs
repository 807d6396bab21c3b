/*
 * A draggable fruit that snaps into one of six slots held by the GimmickHouseFruitsManageScript on
 * its parent. While enabled it listens to the IT_Gesture drag start, drag and end events. A drag
 * begins only when the ray from UICamera hits this object's own collider. While dragging, the
 * fruit follows the pointer. On release, JudgeFruitsPosition either snaps the fruit into a free
 * slot and records it with the manager, or the fruit returns to startPos. A placed fruit loses
 * this component, so it cannot be dragged again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickHouseFruitsObjectScript : MonoBehaviour
{

    [SerializeField] bool beingDragged;
    [SerializeField] Camera camera;
    [SerializeField] Vector3 screenPoint;
    [SerializeField] Vector3 offset;

    /// <summary>
    /// World position taken in Start, used to send the fruit back after a miss.
    /// </summary>
    [SerializeField] Vector3 startPos;
    [SerializeField] GimmickHouseFruitsManageScript _fruitsManager;
    /// <summary>
    /// The fruit number written into the manager's slot. It has to be nonzero, because 0 marks an
    /// empty slot.
    /// </summary>
    [SerializeField] int _no;

    #region "MonoBehaviour"
    /// <summary>
    /// Every fruit gets every drag event, so each handler filters on beingDragged, which is set
    /// only for the fruit that was hit.
    /// </summary>
    void OnEnable()
    {
        IT_Gesture.onDraggingStartE += OnDraggingStart;
        IT_Gesture.onDraggingEndE += OnDraggingEnd;
        IT_Gesture.onDraggingE += DragObject;
    }

    void OnDisable()
    {
        IT_Gesture.onDraggingStartE -= OnDraggingStart;
        IT_Gesture.onDraggingEndE -= OnDraggingEnd;
        IT_Gesture.onDraggingE -= DragObject;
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
        this._fruitsManager = this.transform.parent.gameObject.GetComponent<GimmickHouseFruitsManageScript>();
        camera = GameObject.Find("UICamera").GetComponent<Camera>();

        this.startPos = transform.position;
        // The name must have at least four characters, and everything from index 4 on must parse
        // as an int, or Start throws.
        this._no = int.Parse(this.gameObject.name.Substring(4));
    }

    void OnDraggingStart(DragInfo dragInfo)
    {
        RaycastHit hit;
        Ray ray = camera.ScreenPointToRay(dragInfo.pos);

        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            // Comparing the hit transform with this one keeps the other fruits from starting a
            // drag.
            if (hit.collider.gameObject.transform == transform)
            {
                beingDragged = true;
                
                Debug.Log("obj name:" + hit.collider.gameObject.name + " drag x:" + dragInfo.pos.x + "drag y:" + dragInfo.pos.y);

                screenPoint = camera.WorldToScreenPoint(transform.position);
                offset = transform.position - camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

                SoundManager.Instance.PlaySE(define.SoundSelectItem);
            }
        }
    }

    void OnDraggingEnd(DragInfo dragInfo)
    {
        // End events from drags that began on other objects are ignored here.
        if (!beingDragged)
        {
            return;
        }

        this.beingDragged = false;
        SoundManager.Instance.PlaySE(define.SoundSelectItem);

        int ret = JudgeFruitsPosition();
        if (ret != 0)
        {
            // Destroying only this component leaves the fruit shown in its slot and runs
            // OnDisable, which removes the gesture handlers.
            Destroy(this.gameObject.GetComponent<GimmickHouseFruitsObjectScript>());
        }
        else
        {
            transform.position = this.startPos;
        }
    }

    void DragObject(DragInfo dragInfo)
    {
        // While touch is disabled the fruit stays still, but beingDragged stays true until
        // release.
        if (!GameData.Instance.CanTouchFlg)
        {
            return;
        }

        if (!beingDragged)
        {
            return;
        }

        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 newPosition = camera.ScreenToWorldPoint(mousePos) + offset;
        // Keeps the original depth so only x and y follow the pointer.
        newPosition.z = transform.position.z;
        transform.position = newPosition;
    }

    /// <summary>
    /// Returns the slot number 1 to 6 on a successful snap and 0 otherwise. Local y must lie
    /// strictly between 140 and 260, and then x must fall in one slot's range. For example, a drop
    /// at (-170, 200) falls in -200 to -150, so it snaps to (-180, 225), records slot index 1 and
    /// returns 2. A drop at x = -100 lies between ranges and returns 0, as does a drop on an
    /// occupied slot.
    /// </summary>
    private int JudgeFruitsPosition()
    {
        int ret = 0;

        // 上ラインに近くない
        if (!(this.transform.localPosition.y > 140 && this.transform.localPosition.y < 260))
        {
            return ret;
        }

        Vector2 one = new Vector2(-290, 225);
        if (this.transform.localPosition.x >= -320 && this.transform.localPosition.x <= -260)
        {
            if (this._fruitsManager.GetUseStatus(0) != 0)
            {
                return ret;
            }
            // SetUseStatus makes the manager re-check at once, so placing the third fruit can
            // finish the puzzle.
            this._fruitsManager.SetUseStatus(0, this._no);
            this.transform.localPosition = one; ;
            // The child image is moved down by 10 and resized to its sprite's native size once
            // seated.
            this.transform.FindChild("Image").gameObject.transform.localPosition = new Vector2(0, -10);
            this.transform.FindChild("Image").gameObject.GetComponent<Image>().SetNativeSize();
            ret = 1;
            return ret;
        }

        Vector2 two = new Vector2(-180, 225);
        if (this.transform.localPosition.x >= -200 && this.transform.localPosition.x <= -150)
        {
            if (this._fruitsManager.GetUseStatus(1) != 0)
            {
                return ret;
            }
            this._fruitsManager.SetUseStatus(1, this._no);
            this.transform.localPosition = two;
            this.transform.FindChild("Image").gameObject.transform.localPosition = new Vector2(0, -10);
            this.transform.FindChild("Image").gameObject.GetComponent<Image>().SetNativeSize();
            ret = 2;
            return ret;
        }

        Vector2 three = new Vector2(-60, 225);
        if (this.transform.localPosition.x >= -80 && this.transform.localPosition.x <= -40)
        {
            if (this._fruitsManager.GetUseStatus(2) != 0)
            {
                return ret;
            }
            this._fruitsManager.SetUseStatus(2, this._no);
            this.transform.localPosition = three;
            this.transform.FindChild("Image").gameObject.transform.localPosition = new Vector2(0, -10);
            this.transform.FindChild("Image").gameObject.GetComponent<Image>().SetNativeSize();
            ret = 3;
            return ret;
        }

        Vector2 four = new Vector2(50, 225);
        if (this.transform.localPosition.x >= 30 && this.transform.localPosition.x <= 70)
        {
            if (this._fruitsManager.GetUseStatus(3) != 0)
            {
                return ret;
            }
            this._fruitsManager.SetUseStatus(3, this._no);
            this.transform.localPosition = four;
            this.transform.FindChild("Image").gameObject.transform.localPosition = new Vector2(0, -10);
            this.transform.FindChild("Image").gameObject.GetComponent<Image>().SetNativeSize();
            ret = 4;
            return ret;
        }

        Vector2 five = new Vector2(170, 225);
        if (this.transform.localPosition.x >= 150 && this.transform.localPosition.x <= 190)
        {
            if (this._fruitsManager.GetUseStatus(4) != 0)
            {
                return ret;
            }
            this._fruitsManager.SetUseStatus(4, this._no);
            this.transform.localPosition = five;
            this.transform.FindChild("Image").gameObject.transform.localPosition = new Vector2(0, -10);
            this.transform.FindChild("Image").gameObject.GetComponent<Image>().SetNativeSize();
            ret = 5;
            return ret;
        }

        Vector2 six = new Vector2(280, 225);
        if (this.transform.localPosition.x >= 260 && this.transform.localPosition.x <= 320)
        {
            if (this._fruitsManager.GetUseStatus(5) != 0)
            {
                return ret;
            }
            this._fruitsManager.SetUseStatus(5, this._no);
            this.transform.localPosition = six;
            this.transform.FindChild("Image").gameObject.transform.localPosition = new Vector2(0, -10);
            this.transform.FindChild("Image").gameObject.GetComponent<Image>().SetNativeSize();
            // The last slot has no early return and falls through to the shared return.
            ret = 6;
        }

        return ret;
    }

    void OnMultiTap(Tap t)
    {
    }
}
