// Stand-in for Easy Save 2 (ES2): a small working key-value save store written from the game's calls.
// Identifiers look like "File?tag=Key"; an identifier without "?tag=" is a key in a default file.
// Each file is a JSON object (key -> value as JSON) under Application.persistentDataPath, rewritten
// on every Save so saves survive a restart. Files are cached in memory by full path; the cache is
// dropped on EngineLoop.OnReset, so the next access after a reset reads the disk again.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

public static class ES2
{
	const string TagMarker = "?tag=";
	const string DefaultFileName = "ES2Default.txt";

	static readonly object gate = new object();
	static readonly Dictionary<string, Dictionary<string, JsonElement>> cache =
		new Dictionary<string, Dictionary<string, JsonElement>>();

	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
	{
		NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
		IncludeFields = true,
		WriteIndented = true,
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
	};

	static ES2()
	{
		EngineLoop.OnReset += ClearCache;
	}

	static void ClearCache()
	{
		lock (gate)
		{
			cache.Clear();
		}
	}

	public static void Save<T>(T value, string identifier)
	{
		string path;
		string key;
		Parse(identifier, out path, out key);
		JsonElement element = JsonSerializer.SerializeToElement(value, jsonOptions);
		lock (gate)
		{
			Dictionary<string, JsonElement> entries = GetFile(path, true);
			entries[key] = element;
			WriteFile(path, entries);
		}
	}

	public static T Load<T>(string identifier)
	{
		string path;
		string key;
		Parse(identifier, out path, out key);
		JsonElement element;
		lock (gate)
		{
			Dictionary<string, JsonElement> entries = GetFile(path, false);
			if (entries == null)
				throw new FileNotFoundException("ES2: no save file for identifier \"" + identifier + "\"", path);
			if (!entries.TryGetValue(key, out element))
				throw new KeyNotFoundException("ES2: tag \"" + key + "\" does not exist in \"" + path + "\"");
		}
		return element.Deserialize<T>(jsonOptions);
	}

	public static bool Exists(string identifier)
	{
		string path;
		string key;
		Parse(identifier, out path, out key);
		lock (gate)
		{
			Dictionary<string, JsonElement> entries = GetFile(path, false);
			return entries != null && entries.ContainsKey(key);
		}
	}

	static void Parse(string identifier, out string path, out string key)
	{
		if (identifier == null)
			throw new System.ArgumentNullException("identifier");

		string file;
		int marker = identifier.IndexOf(TagMarker, System.StringComparison.Ordinal);
		if (marker >= 0)
		{
			file = identifier.Substring(0, marker);
			key = identifier.Substring(marker + TagMarker.Length);
			if (file.Length == 0)
				file = DefaultFileName;
		}
		else
		{
			file = DefaultFileName;
			key = identifier;
		}

		string folder = Application.persistentDataPath;
		if (string.IsNullOrEmpty(folder))
			folder = System.AppContext.BaseDirectory;
		path = Path.GetFullPath(Path.Combine(folder, file));
	}

	// Returns the cached entries of a file, reading the disk on first use. A file that does not
	// exist gives null, or a new empty table when create is true.
	static Dictionary<string, JsonElement> GetFile(string path, bool create)
	{
		Dictionary<string, JsonElement> entries;
		if (cache.TryGetValue(path, out entries))
			return entries;

		if (File.Exists(path))
		{
			string text = File.ReadAllText(path);
			try
			{
				entries = string.IsNullOrWhiteSpace(text)
					? new Dictionary<string, JsonElement>()
					: JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text, jsonOptions);
			}
			catch (JsonException e)
			{
				throw new InvalidDataException("ES2: save file \"" + path + "\" is not readable: " + e.Message, e);
			}
			if (entries == null)
				entries = new Dictionary<string, JsonElement>();
			cache[path] = entries;
			return entries;
		}

		if (!create)
			return null;

		entries = new Dictionary<string, JsonElement>();
		cache[path] = entries;
		return entries;
	}

	static void WriteFile(string path, Dictionary<string, JsonElement> entries)
	{
		string folder = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(folder))
			Directory.CreateDirectory(folder);

		string temp = path + ".tmp";
		File.WriteAllText(temp, JsonSerializer.Serialize(entries, jsonOptions));
		File.Move(temp, path, true);
	}
}
