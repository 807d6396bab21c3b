/*
 * A ScriptableObject list of items: key, name, contents, the item each matches, what the match
 * yields, and whether matching deletes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemData : ScriptableObject
{
	public List<Param> list = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string key;
		public string name;
		public string contents;
		public string matchItem;
		public string matchedItemName;
		public string matchedEvent;
		public bool isDeleteInMatch;
	}
}
