/*
 * Key-value store for ints and strings that mirrors Unity's PlayerPrefs calls: on mobile each call
 * forwards to PlayerPrefs, elsewhere values live in one static RCPlayerPrefsData cached in
 * _dataInstance and written to a BSON file under the persistent data path. Getters and setters
 * load that cache lazily through getInstance, so changes stay in memory until Save rewrites the
 * file. On the desktop path strings are XOR-encoded before storage and decoded on read, and the
 * gamepad helpers build on the string calls.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RCPlayerPrefs
{
   
    [Serializable]
    public class RCPlayerPrefsData
    {
        public Dictionary<string, int> intValues;
        public Dictionary<string, string> stringValues;
    }
    const string TTE_SAVEFILE = "TTESave";
    /// <summary>
    /// Shared desktop cache; null until the first getInstance call, and the only data Save writes.
    /// </summary>
    public static RCPlayerPrefsData _dataInstance;
    /// <summary>
    /// With forceReload true the file is read again, discarding changes not yet saved; with no file
    /// present the cache starts as two empty maps.
    /// </summary>
    public static RCPlayerPrefsData getInstance(bool forceReload = false)
    {
        if(PlatformUtility.isMobilePlatform)
        {
            Debug.LogError("RCPlayerPrefsData.getInstance() is being called on a mobile platform!! Should be using PlayerPrefs on mobile.");
            return null;
        }
        else
        {
            if (forceReload || _dataInstance == null)
            {
                string dataLocation = Path.Combine(Application.persistentDataPath, TTE_SAVEFILE);
                
                if (File.Exists(dataLocation))
                {


                    // Json.NET reads the BSON file into a new object that replaces the whole
                    // cache.
                    using (FileStream fs = File.OpenRead(dataLocation))
                    {
                        using (BsonReader writer = new BsonReader(fs))
                        {
                            JsonSerializer ser = new JsonSerializer();
                            _dataInstance = ser.Deserialize<RCPlayerPrefsData>(writer);
                        }
                    }
                }
                else
                {
                    _dataInstance = new RCPlayerPrefsData();
                    _dataInstance.intValues = new Dictionary<string, int>();
                    _dataInstance.stringValues = new Dictionary<string, string>();
                }
            }
            return _dataInstance;
        }
    }

    public static void Save()
    {
        if (PlatformUtility.isMobilePlatform)
        {
            PlayerPrefs.Save();
        }
        else
        {
            // Nothing is written if the cache was never loaded, so an untouched store leaves any
            // existing file as it is.
            if (_dataInstance != null)
            {
                // FileMode.Create truncates an existing file, so the file ends up holding just the
                // current cache.
                using (FileStream fs = File.Open(Path.Combine(Application.persistentDataPath, TTE_SAVEFILE), FileMode.Create))
                {
                    using (BsonWriter writer = new BsonWriter(fs))
                    {
                        JsonSerializer ser = new JsonSerializer();
                        ser.Serialize(writer, _dataInstance);
                    }
                }
            }
        }
        return;
    }

    public static void SetInt(string key, int value)
    {
        if (PlatformUtility.isMobilePlatform)
        {
            PlayerPrefs.SetInt(key, value);
        }
        else
        {
            _dataInstance = getInstance();
            // Only the in-memory map changes; the value reaches disk at the next Save.
            _dataInstance.intValues[key] = value;
        }
        return;
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        if (PlatformUtility.isMobilePlatform)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }
        else
        {
            _dataInstance = getInstance();

            if (_dataInstance.intValues.ContainsKey(key))
            {
                return _dataInstance.intValues[key];
            }
            else
            {
                return defaultValue;
            }
        }
        
    }

    public static void SetString(string key, string value)
    {
        if (PlatformUtility.isMobilePlatform)
        {
            PlayerPrefs.SetString(key, value);
        }
        else
        {
            _dataInstance = getInstance();
            // Stored encoded, and GetString applies the same XOR to recover the text; the mobile
            // branch hands values to PlayerPrefs unencoded.
            _dataInstance.stringValues[key] = EncryptDecryptString(value);
        }
        return;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (PlatformUtility.isMobilePlatform)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }
        else
        {
            _dataInstance = getInstance();

            if (_dataInstance.stringValues.ContainsKey(key))
            {
                return EncryptDecryptString(_dataInstance.stringValues[key]);
            }
            else
            {
                return defaultValue;
            }
        }

        
    }

    public static void DeleteAll()
    {
        if (PlatformUtility.isMobilePlatform)
        {
            PlayerPrefs.DeleteAll();
        }
        else
        {
            _dataInstance = getInstance();

            // Both maps become empty, but the file is cleared only when Save runs.
            _dataInstance.intValues = new Dictionary<string, int>();
            _dataInstance.stringValues = new Dictionary<string, string>();

        }
    }
    public static void DeleteKey(string key)
    {
        if (PlatformUtility.isMobilePlatform)
        {
            PlayerPrefs.DeleteKey(key);
        }
        else
        {
            _dataInstance = getInstance();

            // A key may be present in both maps, so each is checked and removed separately.
            if(_dataInstance.intValues.ContainsKey(key))
            {
                _dataInstance.intValues.Remove(key);
            }
            if(_dataInstance.stringValues.ContainsKey(key))
            {
                _dataInstance.stringValues.Remove(key);
            }
        }
    }


    public static bool HasKey(string key)
    {
        if (PlatformUtility.isMobilePlatform)
        {
            return PlayerPrefs.HasKey(key);
        }
        else
        {
            _dataInstance = getInstance();
            // True if the key exists in either map, whatever its type.
            if (_dataInstance.intValues.ContainsKey(key))
            {
                return true;
            }
            else if (_dataInstance.stringValues.ContainsKey(key))
            {
                return true;
            }
            else
            {
                return false;
            }



        }

        
    }


    /// <summary>
    /// XORs each character with a 15-character key repeated along the string; since x ^ k ^ k == x,
    /// one call encodes and a second call decodes. For example, the character at index 16 uses
    /// key[16 % 15], which is key[1]. The output has the same length as the input.
    /// </summary>
    public static string EncryptDecryptString(string data)
    {
        char[] key = { 'K', 'E', 'Y', '_', 'P', 'L', 'A', 'C', 'E', 'H', 'O', 'L', 'D', 'E', 'R' };
        char[] dataC = data.ToCharArray();

        for (int i = 0; i < dataC.Length; i++)
        {
            dataC[i] ^= key[i % key.Length];
        }

        return new string(dataC);
    }



    public static void SetGamepadDirectionMode(GamepadDirectionMode mode)
    {
        SetString("GAMEPAD_DIR_MODE", mode.ToString());
    }

    public static GamepadDirectionMode GetGamepadDirectionMode()
    {
        // The mode is stored as its enum name through SetString; with no stored value the name
        // RELATIVE is parsed, ignoring case. A stored name that matches no member makes Enum.Parse
        // throw.
        string mode = GetString("GAMEPAD_DIR_MODE", "RELATIVE");
        return (GamepadDirectionMode)Enum.Parse(typeof(GamepadDirectionMode), mode, true);
    }

}
