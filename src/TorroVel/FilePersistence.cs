/*
 * Stores named values as encrypted JSON files in one directory, on top of the in-memory store.
 * Reads check memory first, then load and decrypt the file and keep the result in memory. Writes
 * go to disk first and then to memory. Every file uses the same key and one static salt, so
 * another instance with the same key can read the files.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace TorroVel {
  public class FilePersistence : MemoryPersistence {
    private byte[] sharedKey;
    /// <summary>
    /// One salt shared by every file, unlike Velrono request bodies, which get a fresh random salt
    /// each time.
    /// </summary>
    private static byte[] sharedSalt = Encryption.StringToByteArray("00000000000000000000000000000000");

    public string BasePath { get; private set; }

    public FilePersistence(string basePath, byte[] sharedKey) {
      // Strips one trailing slash so GetPath never joins with a double slash; e.g. "data/" becomes
      // "data".
      if (basePath.EndsWith("/")) {
        basePath = basePath.Remove(basePath.Length - 1);
      }

      BasePath = basePath;

      if (!Directory.Exists(basePath)) {
        Directory.CreateDirectory(basePath);
      }

      // Cloned so that later changes to the caller's array cannot alter the key used here.
      this.sharedKey = (byte[]) sharedKey.Clone();
    }

    private string GetPath(string name) {
      return BasePath + "/" + name;
    }

    private T LoadFromFile<T>(string name) {
      string path = GetPath(name);

      byte[] fileContents = File.ReadAllBytes(path);
      byte[] unencryptedFileContents = Encryption.Decrypt(fileContents, sharedKey, sharedSalt);
      var json = Encoding.UTF8.GetString(unencryptedFileContents);

      return JsonConvert.DeserializeObject<T>(json);
    }

    private void SaveToFile(string name, object save) {
      var path = GetPath(name);
      try {
        var json = JsonConvert.SerializeObject(save);
        var jsonBytes = Encoding.UTF8.GetBytes(json);
        var jsonEncrypted = Encryption.Encrypt(jsonBytes, sharedKey, sharedSalt);
        File.WriteAllBytes(path, jsonEncrypted);
      } catch (Exception e) {
        Debug.LogWarning(e);
        // Rethrown after logging so that Put can return false and PutWithException can propagate
        // the failure.
        throw;
      }
    }

    public override T Get<T>(string name, T def) {
      if (base.Contains(name)) {
        return base.Get(name, def);
      } else if (File.Exists(GetPath(name))) {
        try {
          T value = LoadFromFile<T>(name);
          base.Put(name, value); // write to memcache for faster loading next time
          return value;
        } catch (Exception e) {
          // A file that fails to decrypt or parse is logged and the default is returned; the file
          // stays on disk.
          Debug.LogWarning(e);
        }
      }

      return def;
    }

    public override bool Put(string name, object value) {
      try {
        SaveToFile(name, value);
      } catch (Exception) {
        // SaveToFile has logged it as a warning (an exception log is reported as an event that
        // is persisted in turn); the value is still kept for this session
        base.Put(name, value);
        return false;
      }

      return base.Put(name, value);
    }

    public override void PutWithException(string name, object value) {
      // The disk write comes first, so a failed write throws before the memory copy changes.
      SaveToFile(name, value);
      base.PutWithException(name, value);
    }

    public override bool Contains(string name) {
      // True even for a file that would fail to load, in which case Get still returns the default.
      return base.Contains(name) || File.Exists(GetPath(name));
    }

    public override bool Remove(string name) {
      var path = GetPath(name);
      if (File.Exists(path)) {
        File.Delete(path);
      }

      return base.Remove(name);
    }

    public override IList<string> Keys() {
      IList<string> keys = new List<string>();

      // Lists only file names on disk, so a value kept only in memory after a failed save is not
      // included.
      foreach (string path in Directory.GetFiles(BasePath)) {
        keys.Add(Path.GetFileName(path));
      }

      return keys;
    }
  }
}
