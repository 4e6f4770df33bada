// Stand-in for the Easy Save 2 package: a small working replacement that keeps each key's value in
// one JSON file under Application.persistentDataPath, so that values outlive the program.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "ES2.json"); }
	}

	private static Dictionary<string, JsonElement> Read()
	{
		if (!File.Exists(FilePath))
		{
			return new Dictionary<string, JsonElement>();
		}
		return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
	}

	public static void Save<T>(T value, string key)
	{
		Dictionary<string, JsonElement> values = Read();
		values[key] = JsonSerializer.SerializeToElement(value);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
	}

	public static T Load<T>(string key)
	{
		return Read()[key].Deserialize<T>();
	}

	public static bool Exists(string key)
	{
		return Read().ContainsKey(key);
	}
}
