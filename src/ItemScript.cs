/*
 * On Start, fills the item window's numbered slots "1", "2", ... in dictionary order with the icon
 * of each owned item. ItemAtlas1 is tried first, then ItemAtlas2, and each filled slot is renamed
 * to its item key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ItemScript : MonoBehaviour
{

	[SerializeField]
	private GameObject ItemListWindowObj  = null;
	[SerializeField]
	private GameObject ItemContentObj = null;

	private string	selectItem = string.Empty;
	private string	matchItem = string.Empty;
	private bool	isUseMode = true;

	void Start()
	{
		InitItemIcon();
	}

    public void InitItemIcon(){
		int addCnt = 0;
		Dictionary<string, bool> itemDic = GameData.Instance.GetHasItemDic();
        foreach (string key in itemDic.Keys)
        {
            if (itemDic[key])
            {

                // The counter only grows for owned items, so the third owned key lands in slot "3"
                // however many unowned keys come before it.
                GameObject iconObj = ItemContentObj.transform.FindChild((addCnt + 1).ToString()).gameObject;

                if (!SetAtlasSprite.SetSprite(iconObj, "UI/ItemAtlas1", "icon_" + key))
                {
                    SetAtlasSprite.SetSprite(iconObj, "UI/ItemAtlas2", "icon_" + key);
                }
                iconObj.name = key;
                addCnt++;
            }
        }

    }
}
