/*
 * A ScriptableObject list of archive rows, each a key with a format string.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArchiveData : ScriptableObject
{
	public List<Param> list = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string key;
		public string format;
	}
}
