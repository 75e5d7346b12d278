/*
 * Key-value store for level state that GameMaster fetches from its own object, so values persist
 * across area scenes. Getters add the given default for an unknown key, so the first read records
 * the scene's starting value. Setters insert or overwrite. Callers build keys from a data tag plus
 * a suffix such as -value or -position-x.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDataCarrier : MonoBehaviour
{
    public Dictionary<string, float> floats = new Dictionary<string, float>();
    public Dictionary<string, bool> bools = new Dictionary<string, bool>();

    /// <summary>
    /// An unknown key is stored as 0 and 0 is returned.
    /// </summary>
    public float GetFloat(string key)
    {
        if (floats.ContainsKey(key))
        {
            floats.TryGetValue(key, out var value);
            return value;
        }
        else
        {
            floats.Add(key, 0);

            return 0;
        }
    }

    /// <summary>
    /// On a first read the default is returned and kept, so later reads return it unless a setter
    /// changes it.
    /// </summary>
    public float GetFloat(string key, float defaultValue)
    {
        if (floats.ContainsKey(key))
        {
            floats.TryGetValue(key, out var value);
            return value;
        }
        else
        {
            floats.Add(key, defaultValue);

            return defaultValue;
        }
    }

    public void SetFloat(string key, float value)
    {
        if (floats.ContainsKey(key))
        {
            floats[key] = value;
        }
        else
        {
            floats.Add(key, value);
        }
    }
    
    /// <summary>
    /// Same pattern as GetFloat with a default: an unknown key is stored with defaultValue.
    /// </summary>
    public bool GetBool(string key, bool defaultValue)
    {
        if (bools.ContainsKey(key))
        {
            bools.TryGetValue(key, out var value);
            return value;
        }
        else
        {
            bools.Add(key, defaultValue);

            return defaultValue;
        }
    }
    
    public void SetBool(string key, bool value)
    {
        if (bools.ContainsKey(key))
        {
            bools[key] = value;
        }
        else
        {
            bools.Add(key, value);
        }
    }
}
