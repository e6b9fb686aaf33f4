/*
 * Serializes any object to JSON with LitJson and writes it, encrypted by Cypher, to one file under
 * the persistent data path. Read returns the decrypted JSON text, which callers then parse with
 * ToObject. The static constructor registers the type conversions before any mapping runs.
 */
using UnityEngine;
using LitJson;
using System;
using System.IO;

/// <summary>
///  Helper class to save and read GameDataContainer class by automatically encrypting the data.
/// </summary>
public class GameDataManager
{
	public static string path;

	static GameDataManager()
	{
		/*
		 * LitJson has bug in float value. So this is cheap workaround.
		 */
		JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
		// Converts JSON doubles into float fields and exports floats as doubles, so float members
		// survive a save and load.
		JsonMapper.RegisterImporter<double, float>(input => Convert.ToSingle(input));
		// Reads JSON integers into long fields, such as the container's money.
		JsonMapper.RegisterImporter<int,long>(input => Convert.ToInt64(input));

		path = Application.persistentDataPath + "/sd.json";
	}

	public static T ToObject<T>(string json)
	{
		return JsonMapper.ToObject<T>(json);
	}

	public static string ToJson(object obj)
	{
		return JsonMapper.ToJson(obj); 
	}


	public static void Save(object obj)
	{
		File.WriteAllText(path, Cypher.Encrypt(ToJson(obj)));
	}

	public static string Read()
	{
		return Cypher.Decrypt(File.ReadAllText(path));
	}
}
