/*
 * Keeps the player's string items in memory and stores them as one JSON object per data key.
 * SetDataKey picks the file and replaces the items with its contents, dropping unsaved changes.
 * Set_Item changes memory only until SaveData writes it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace LuaFramework
{
	// The player's local data: string items under a data key, saved in one file a key under Application.persistentDataPath.
	public class LocalData
	{
		static string dataKey = "";
		static Dictionary<string, string> items = new Dictionary<string, string>();

		static string FilePath => Path.Combine(Application.persistentDataPath, "LocalData_" + dataKey + ".json");

		public static void SetDataKey(string key)
		{
			dataKey = key;
			items = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}

		public static string Get_Item(string key) => items.TryGetValue(key, out string value) ? value : null;

		public static void Set_Item(string key, object value)
		{
			// A null value removes the key. Any other value is stored as its invariant-culture
			// string, so 1.5 becomes "1.5" in every locale.
			if (value == null) items.Remove(key);
			else items[key] = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void SaveData() => File.WriteAllText(FilePath, JsonSerializer.Serialize(items));

		public static void CleanLocalData()
		{
			items.Clear();
			File.Delete(FilePath);
		}
	}
}
