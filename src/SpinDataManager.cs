/*
 * Keeps one SpinData in memory and persists it as spinData.dat under
 * Application.persistentDataPath using BinaryFormatter. LoadData must run first: it reads the
 * file, or creates one with defaults. Until then the reward list is null and there are zero
 * refreshes. Every setter writes the whole object back through SaveData. Reads pass through a
 * binder that accepts only primitives, enums, strings, List<> and arrays of these, plus types from
 * SpinData's assembly, and throws for anything else.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SpinDataManager
{
    private SpinData spinData = new SpinData();
    private const string SPIN_FILE_PATH = "/spinData.dat";

    public SpinDataManager()
    {
    }

    public void LoadData()
    {
        string filepath = Application.persistentDataPath + SPIN_FILE_PATH;
        if (File.Exists(filepath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits which types the file may produce during deserialization.
            bf.Binder = new SpinDataBinder();
            using FileStream file = File.Open(filepath, FileMode.Open);
            // If the file holds a disallowed type, Deserialize throws a SerializationException and
            // spinData keeps its previous value.
            spinData = (SpinData)bf.Deserialize(file);
            file.Close();
        }
        else
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(filepath);
            spinData = new SpinData();
            spinData.InitData();
            bf.Serialize(file, spinData);
            file.Close();
        }
    }

    public void SaveData()
    {
        string filepath = Application.persistentDataPath + SPIN_FILE_PATH;
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates any existing file, so each save replaces the previous contents
        // completely.
        FileStream file = File.Create(filepath);
        bf.Serialize(file, spinData);
        file.Close();
    }

    public List<SpinWheel.Model.SelectedSpinReward> GetSelectedSpinReward()
    {
        // Returns the stored list itself, so edits made through it are written to disk only on the
        // next save.
        return spinData.SelectedSpinRewards;
    }

    public void SaveSelectedSpinReward(List<SpinWheel.Model.SelectedSpinReward> selectedSpinRewards)
    {
        spinData.SelectedSpinRewards = selectedSpinRewards;
        SaveData();
    }

    public int GetAvailableRefresh()
    {
        return spinData.AvailableRefresh;
    }

    public bool IsAvailableConsumeRefresh(int consume = 1)
    {
        // For example, with 2 refreshes left, a consume of 3 returns false.
        return spinData.AvailableRefresh >= consume;
    }

    public void ModifyAvailableRefesh(int value)
    {
        spinData.ModifyAvailableRefresh(value);
        SaveData();
    }

    private sealed class SpinDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType with a plain string returns null rather than throwing when the type
            // cannot be found, which the check below handles.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Unexpected type in spin data: " + typeName);
            }
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            // Arrays are judged by their element type, so int[] passes.
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                // List<T> is the only generic type allowed; a Dictionary is rejected even if its
                // arguments would pass.
                if (type.GetGenericTypeDefinition() != typeof(List<>))
                {
                    return false;
                }
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                    {
                        return false;
                    }
                }
                return true;
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Assembly == typeof(SpinData).Assembly;
        }
    }
}
