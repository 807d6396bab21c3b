/*
 * An item icon that plays the menu sound and tints itself half grey when tapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemIconScript : MonoBehaviour
{

	public void OnItemIcon(){
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);
		this.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

    private void DestroyIcon()
    {
        Destroy(this.gameObject);
    }

}
