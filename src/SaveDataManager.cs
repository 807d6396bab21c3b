/*
 * セーブデータの読み書き: the running data and the one save slot, as XML files under
 * Application.persistentDataPath.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;

public class SaveDataManager : MonoBehaviour
{
	private const string DataFileName = "savedata.xml";
	private const string SlotFileName = "slotdata.xml";

	private string GetPath(bool isSlot)
	{
		// Both files sit directly in persistentDataPath: slotdata.xml for the one slot,
		// savedata.xml for the running data.
		return Path.Combine(Application.persistentDataPath, isSlot ? SlotFileName : DataFileName);
	}

	// 読み込み(スロットが無い時はnull、通常データが無い時は新規)
	public SaveData LoadData(bool isSlot)
	{
		string path = GetPath(isSlot);
		if (!File.Exists(path))
		{
			// A missing slot gives null, while missing running data gives a fresh SaveData with
			// new-game defaults.
			return isSlot ? null : new SaveData();
		}
		using (FileStream stream = File.OpenRead(path))
		{
			return (SaveData)new DataContractSerializer(typeof(SaveData)).ReadObject(stream);
		}
	}

	// 書き込み
	public void SaveData(bool isSlot)
	{
		// Makes the folder first, since File.Create fails when the directory is missing;
		// File.Create also truncates any existing file.
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream stream = File.Create(GetPath(isSlot)))
		{
			new DataContractSerializer(typeof(SaveData)).WriteObject(stream, GameData.Instance.savedata);
		}
	}
}
