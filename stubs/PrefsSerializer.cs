// Stand-in for the PrefsSerializer plug-in: saves and loads an object to a PlayerPrefs key as JSON
// through Newtonsoft.Json. Not the plug-in's code.
using Newtonsoft.Json;
using UnityEngine;

namespace PrefsSerializer
{
    public static class Serializer
    {
        public static void SavetoPlayerPrefs<T>(string key, T value)
        {
            PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
        }

        public static T LoadfromPlayerPrefs<T>(string key)
        {
            return PlayerPrefs.HasKey(key) ? JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(key)) : default(T);
        }
    }
}
