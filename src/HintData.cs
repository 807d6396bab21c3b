/*
 * A ScriptableObject list of hint rows: no, place, scene array, two condition flag strings, title,
 * titleEng, content, contentEng and magatamaCount as text.
 */
using UnityEngine;
using System.Collections.Generic;

public class HintData : ScriptableObject
{
	public List<Param> list = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string no;
		public string place;
		public string[] sceneArray;
		public string conditionFlg;
		public string conditionFlgInNothing;
		public string title;
		public string titleEng;
		public string content;
		public string contentEng;
		public string magatamaCount;
	}
}
