/*
 * Writes and reads a SaveableClass object with BinaryFormatter. The path is made by appending
 * storageFile directly to Application.persistentDataPath, so storageFile needs its own leading
 * separator.
 */
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using Common.Utilities;

    namespace Common.Utilities
    {
        public class SaveLoadDataFileHeler
        {
            public static void SaveDataToFile(SaveableClass saveClassData, string storageFile)
            {
                BinaryFormatter bf = new BinaryFormatter ();
                using FileStream file = File.Open (Application.persistentDataPath + storageFile, File.Exists (Application.persistentDataPath + storageFile) ? FileMode.Open : FileMode.Create);
                bf.Serialize (file, saveClassData);
                file.Close ();
            }

            public static T LoadPlayerResourceFromFile<T>(string storageFile) where T : SaveableClass
            {
                // A missing file yields null rather than an exception, and so does a file holding
                // a different type, because of the as cast.
                if (File.Exists (Application.persistentDataPath + storageFile)) {
                    T load;
                    BinaryFormatter bf = new BinaryFormatter ();
                    using FileStream file = File.Open (Application.persistentDataPath + storageFile, FileMode.Open);
                    // Deserialize reads from the start of the stream, so the whole file must hold
                    // one serialized object.
                    load = bf.Deserialize (file) as T;
                    file.Close ();
                    return load;
                } 
                return null;
            }
        }
    }
