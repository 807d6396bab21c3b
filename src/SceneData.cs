/*
 * A ScriptableObject list of scene rows: key and no, prefab folder, sprite info, condition flag,
 * fov, camera rotation, touch prefab, room, event key, and BGM name and volume.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneData : ScriptableObject
{
	public List<Param> list = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string key;
		public int no;
		public string eventPrefabFolder;
		public string spriteInfo;
		public string conditionFlg;
		public int fov;
		public float cameraRotate;
		public string touchPrefabName;
		public string roomName;
		public string eventKey;
		public string bgmName;
		public float bgmVol;
	}
}
