/*
 * A final-choice step. OnTap records the chosen option in selNo and spawns the last-confirm popup
 * under UICanvas. The popup is kept in _confirmObj so OnCloseDialog can destroy it. Only the
 * latest popup is tracked, so a second tap overwrites the reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickRoofLastScript : MonoBehaviour
{

    //　疑似オブジェクト
    [SerializeField]
    GameObject _dummy = null;

    [SerializeField]
    GameObject _tapObj = null;

    [SerializeField]
    GameObject _confirmObj = null;

    [SerializeField]
    public int selNo;


    void Start()
    {

    }

    public void OnTap(int sel)
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);

		selNo = sel;

        GameObject confirmObj = null;
        var prefab = Resources.Load<GameObject>("Prefabs/Common/PREFAB_LAST_CONFIRM_POP");
        confirmObj = Instantiate(prefab, prefab.transform.position,
                                   prefab.transform.rotation);
        confirmObj.transform.SetParent(GameObject.Find("UICanvas").gameObject.transform, false);
        confirmObj.name = "PREFAB_LAST_CONFIRM_POP";
        this._confirmObj = confirmObj;
    }

    public void OnCloseDialog()
    {

        Destroy(this._confirmObj);

    }
}
