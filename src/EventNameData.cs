/*
 * A ScriptableObject list of event name rows: contexts, two condition flag strings and an array of
 * scenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventNameData : ScriptableObject
{
	public List<Param> list = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string name;
		public string contexts;
		public string conditionFlg;
		public string conditionFlgInNothing;
		public string[] sceneArray;
	}
}
