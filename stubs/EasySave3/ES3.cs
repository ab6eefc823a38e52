// Stand-in for Easy Save 3's ES3 class: typed keys kept in one JSON file (default persistentDataPath/SaveFile.es3).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class ES3
{
    sealed class Writable : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
        {
            var p = base.CreateProperty(member, ms);
            p.ShouldSerialize = _ => p.Writable;
            return p;
        }
    }

    static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        TypeNameHandling = TypeNameHandling.Auto,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        ContractResolver = new Writable(),
    });

    static string DefaultFile
    {
        get { return Application.persistentDataPath + "/SaveFile.es3"; }
    }

    static JObject Read()
    {
        if (!File.Exists(DefaultFile))
        {
            return new JObject();
        }
        try
        {
            return JObject.Parse(File.ReadAllText(DefaultFile));
        }
        catch (JsonException e)
        {
            throw new FormatException("ES3: " + DefaultFile + " is not a valid save file.", e);
        }
    }

    public static void Save<T>(string key, T value)
    {
        var data = Read();
        data[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
        Directory.CreateDirectory(Path.GetDirectoryName(DefaultFile));
        File.WriteAllText(DefaultFile, data.ToString(Formatting.None));
    }

    public static T Load<T>(string key)
    {
        JToken token;
        if (!Read().TryGetValue(key, out token))
        {
            throw new KeyNotFoundException("ES3: key \"" + key + "\" was not found in " + DefaultFile);
        }
        return token.ToObject<T>(serializer);
    }

    public static bool KeyExists(string key)
    {
        return Read().ContainsKey(key);
    }

    public static void DeleteKey(string key)
    {
        var data = Read();
        if (data.Remove(key))
        {
            File.WriteAllText(DefaultFile, data.ToString(Formatting.None));
        }
    }

    /// <summary>
    /// Paths here go to System.IO unchanged, so a relative path resolves against the working
    /// directory, whereas Easy Save resolves it against persistentDataPath.
    /// </summary>
    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    public static void CopyFile(string from, string to)
    {
        File.Copy(from, to, true);
    }

    public static void CreateBackup(string path)
    {
        if (File.Exists(path))
        {
            File.Copy(path, path + ".bac", true);
        }
    }
}
