/*
 * Writes and reads GeneralSave progress as a BinaryFormatter file under
 * Application.persistentDataPath, named from the version string plus data.unrv. Saving builds a
 * GeneralSaveData snapshot and overwrites the file. Loading, when the file exists, deserializes
 * through a binder that accepts a fixed set of types, then copies each field back into
 * GeneralSave. With no file, the current state is saved first to create it. Both paths set
 * hasLoaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class GeneralSaveManager
{
    /// <summary>
    /// Part of the file name, so a different value reads and writes a separate file.
    /// </summary>
    public static string version = "1-5d";

    public static void SaveGeneral()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create truncates any existing file before the snapshot is written.
        FileStream stream = new FileStream(Application.persistentDataPath + "/" + version + "data.unrv", FileMode.Create);

        GeneralSaveData data = new GeneralSaveData();

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static void LoadGeneral()
    {
        if (File.Exists(Application.persistentDataPath + "/" + version + "data.unrv"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder is set before Deserialize so every type named in the file goes through
            // BindToType.
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(Application.persistentDataPath + "/" + version + "data.unrv", FileMode.Open);

            // A type outside the allowed set makes the binder throw SerializationException and the
            // load stops.
            GeneralSaveData data = (GeneralSaveData) formatter.Deserialize(stream);

            GeneralSave.hasPlayed = data.hasPlayed;
            GeneralSave.levelsComplete = data.levelsComplete;
            GeneralSave.levelTimes = data.levelTimes;
            GeneralSave.characters = data.characters;
            GeneralSave.playerPrefabID = data.playerPrefabID;
            GeneralSave.hasLoaded = true;
        }
        else
        {
            SaveGeneral();
            GeneralSave.hasLoaded = true;
        }
    }

    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Types allowed directly, as array elements or as generic arguments.
        /// </summary>
        private static readonly HashSet<Type> allowedTypes = new HashSet<Type>
        {
            typeof(GeneralSaveData), typeof(LevelTime), typeof(string), typeof(bool), typeof(int)
        };

        /// <summary>
        /// Comparer types that a serialized Dictionary stores with its entries; they are matched by
        /// the full name of the generic definition, and only from the core library assembly.
        /// </summary>
        private static readonly HashSet<string> allowedComparers = new HashSet<string>
        {
            "System.Collections.Generic.GenericEqualityComparer`1",
            "System.Collections.Generic.ObjectEqualityComparer`1",
            "System.Collections.Generic.InternalStringComparer"
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the name written in the file; a name that doesn't resolve gives null and is
            // rejected like a type not on the list.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            // An array passes when its element type passes, e.g. the KeyValuePair<string,bool>[] a
            // dictionary stores.
            if (type.IsArray)
                return IsAllowed(type.GetElementType());

            Type definition = type.IsGenericType ? type.GetGenericTypeDefinition() : type;
            bool isComparer = definition.Assembly == typeof(object).Assembly && allowedComparers.Contains(definition.FullName);

            if (!type.IsGenericType)
                return allowedTypes.Contains(type) || isComparer;

            // Generic types other than Dictionary, KeyValuePair and the listed comparers are
            // refused, and each type argument must pass too: Dictionary<string,LevelTime> passes,
            // Dictionary<string,float> does not.
            if (definition != typeof(Dictionary<,>) && definition != typeof(KeyValuePair<,>) && !isComparer)
                return false;

            foreach (Type argument in type.GetGenericArguments())
            {
                if (!IsAllowed(argument))
                    return false;
            }

            return true;
        }
    }
}
