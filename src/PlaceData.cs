/*
 * A ScriptableObject list of place rows, each holding one key string.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaceData : ScriptableObject
{
	public List<Param> list = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string key;
	}
}
