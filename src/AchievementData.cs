/*
 * A ScriptableObject list of achievement rows, each holding one no string.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementData : ScriptableObject
{
	public List<Param> list = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string no;
	}
}
