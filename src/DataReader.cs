using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads a table from its text file in Resources: tab-separated, a header row of field names, then
/// one row a line. Each value is set on the public field of the same name.
/// </summary>
public class DataReader
{
	public static List<T> LoadImportData<T> (string table) where T : new()
	{
		List<T> rows = new List<T> ();
		TextAsset asset = Resources.Load (table) as TextAsset;
		string[] lines = asset.text.Replace ("\r", "").Split ('\n');
		string[] header = lines [0].Split ('\t');
		for (int i = 1; i < lines.Length; i++) {
			if (lines [i].Trim ().Length == 0) {
				continue;
			}
			string[] values = lines [i].Split ('\t');
			T row = new T ();
			for (int j = 0; j < header.Length && j < values.Length; j++) {
				FieldInfo field = typeof(T).GetField (header [j].Trim ());
				if (field != null) {
					field.SetValue (row, Convert.ChangeType (values [j], field.FieldType, CultureInfo.InvariantCulture));
				}
			}
			rows.Add (row);
		}
		return rows;
	}

	public static Dictionary<K, V> LoadTable<K, V> (string table, string keyField) where V : new()
	{
		Dictionary<K, V> dic = new Dictionary<K, V> ();
		FieldInfo key = typeof(V).GetField (keyField);
		foreach (V row in LoadImportData<V> (table)) {
			dic [(K)key.GetValue (row)] = row;
		}
		return dic;
	}

	/// <summary>
	/// The row of key, or null when the table has none.
	/// </summary>
	public static V GetTableRow<K, V> (Dictionary<K, V> dic, K key) where V : class
	{
		V row;
		return dic.TryGetValue (key, out row) ? row : null;
	}
}
