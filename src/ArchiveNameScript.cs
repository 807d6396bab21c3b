/*
 * Click handler for one archive list slot. ArchiveScript fills in keyName and parentObj, and a
 * click plays the menu sound and passes the key and this slot back to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

public class ArchiveNameScript : MonoBehaviour {

    public string keyName;
    [SerializeField]
    public GameObject parentObj;


    public void OnArchiveName() {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon);
        parentObj.GetComponent<ArchiveScript>().SelectAechive(keyName,this.gameObject);
    }
    
    public void InteractableBtn() {
        GetComponent<Button>().interactable = false;
        transform.FindChild("New").GetComponent<Image>().enabled = false;
    }
    //アーカイブの新着アイコンを非表示
    public void NotDisplayNewIcon() {
        transform.FindChild("New").GetComponent<Image>().enabled = false;
    }
}
