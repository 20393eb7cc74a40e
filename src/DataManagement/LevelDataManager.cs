/*
 * Level data persisted through DataManager: current and last loaded level names, a stored count,
 * and a string dictionary shown read-only in the inspector.
 */
using Interfaces;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataManagement
{
    [Serializable]
    public class LevelDataManager : DataManager<LevelDataManager>
    {
        [SerializeField] string current_level;
        [SerializeField] public string lastLevelLoad;
        public int levelsCount;
        public void SetNextLevel()
        {
            // Save writes the shared static Data instance, which is not necessarily this object.
            Save();
        }

        [DictionaryDrawerSettings(KeyLabel = "Level Key", ValueLabel = "Level Info", DisplayMode = DictionaryDisplayOptions.OneLine, IsReadOnly = true)]
        [SerializeField] Dictionary<string, string> Levels = new Dictionary<string, string>();

        public int LevelCount
        {
            // Counts dictionary entries and is independent of the levelsCount field.
            get { return Levels.Count; }
        }
    }
}
