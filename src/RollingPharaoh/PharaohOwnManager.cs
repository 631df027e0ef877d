/*
 * Keeps the set of owned pharaoh names in PlayerPrefs as a JSON list and tracks which pharaoh is
 * in use. The list is loaded lazily on first access and cached in a static field. Add appends new
 * names and rewrites the whole list. UsingName mirrors PharaohPrefabManager.CurPharaohName,
 * reading it when the cache is empty and writing through on change.
 */
using System;
using System.Collections.Generic;
using Dalrero.Generic;
using Albevo;
using UnityEngine;

namespace Dalrero.RollingPharaoh {
    public class PharaohOwnManager : Singleton<PharaohOwnManager> {
        public const string KeyName = "PharaohOwnManager_OwnNames";
        private static List<string> ownNames = null;
        private static List<string> OwnNames{
            get{
                if(ownNames != null){
                    return ownNames;
                } else{
                    ownNames = Load();
                    return ownNames;
                }
            }
        }

        private static string usingName;
        public static string UsingName{
            get{
                if(string.IsNullOrEmpty(usingName)){
                    usingName = PharaohPrefabManager.CurPharaohName;
                }
                return usingName;
            }
            set{
                // Writes through only when the name changes, which avoids a PlayerPrefs save on
                // every assignment.
                if(usingName != value){
                    usingName = value;
                    PharaohPrefabManager.CurPharaohName = value;
                }
            }
        }

        private static void Save(){
            string json = DataSaver.ToJson(OwnNames);
            Debug.Log(json);
            PlayerPrefs.SetString(KeyName, json);
            PlayerPrefs.Save();
        }

        private static List<string> Load(){
            if(PlayerPrefs.HasKey(KeyName)){
                Debug.Log(PlayerPrefs.GetString(KeyName));
                return DataSaver.FromJson<List<string>>(PlayerPrefs.GetString(KeyName));
            }else{
                // With nothing saved, the owned list holds only the default name, and it isn't
                // written back until Add saves.
                return new List<string>() { PharaohPrefabManager.DefaultName };
            }
        }

        public static void Add(string newPharaohName)
        {
            // A name that is already owned is ignored, so no save happens for it.
            if (Contains(newPharaohName) == false) {
                OwnNames.Add(newPharaohName);
                Save();
            }
        }

        public static bool Contains(string pharaohName)
        {
            return OwnNames.Contains(pharaohName);
        }

        public static bool IsUsing(string pharaohName){
            return UsingName == pharaohName;
        }
    }
}
