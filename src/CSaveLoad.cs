/*
 * Serializes any object with BinaryFormatter to a file named after the given key in
 * Application.persistentDataPath, with the gbd extension. Save creates or overwrites the file.
 * Load deserializes it into the ref argument and returns true.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class CSaveLoad {

    public const string EXTENSION = "gbd";

    public static string GetFileName(string aName) {
        string path = Application.persistentDataPath + "/" + aName + "." + CSaveLoad.EXTENSION;
		return path;
    }

    public static void Save<T>(T aData, string aSaveFile)
    {

        BinaryFormatter bf = new BinaryFormatter();
        string path = GetFileName(aSaveFile);
        using (FileStream file = File.Create(path))
        {
            bf.Serialize(file, aData);
        }
    }

    public static bool Load<T>(ref T aData, string aSaveFile)
    {
        string path = GetFileName(aSaveFile);
        if (File.Exists(path))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(path, FileMode.Open))
            {
                aData = (T)bf.Deserialize(file);
            }
            return true;
        }
        // No file means aData keeps whatever value the caller passed in.
        return false;
    }
    
}
