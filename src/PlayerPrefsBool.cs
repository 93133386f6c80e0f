/*
 * Stores bools in PlayerPrefs as ints, 1 for true and 0 for false.
 */
using UnityEngine;

public static class PlayerPrefsBool {
    public static void SetBool(string name, bool value) {
         PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    /// <summary>
    /// A missing key reads as 0, so it gives false, as does any stored value other than 1.
    /// </summary>
    public static bool GetBool(string name) {
         return PlayerPrefs.GetInt(name) == 1 ? true : false;
     }
    public static bool GetBool(string name, bool defaultValue) {
         if (PlayerPrefs.HasKey(name)) {
             return GetBool(name);
         } else{
             return defaultValue;
         }
     }
 }
