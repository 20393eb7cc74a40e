/*
 * Keeps one lazily loaded static instance for each concrete data type D and stores it in a
 * per-type file through BinarySerializer. Saving reads every instance field of that instance by
 * reflection into a FieldDataRepository. Loading builds a fresh D and copies back only the stored
 * fields whose names still exist on the type. The first read of Data calls GetData. Load reloads
 * the instance, Clear swaps in defaults, and Delete removes the file before resetting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace DataManagement
{
    [Serializable]
    public abstract class DataManager<D> : DataBase
        where D : DataManager<D>, new()
    {
        /// <summary>
        /// Static fields of a generic class are separate for each closed type, so every D has its
        /// own cached instance.
        /// </summary>
        internal static D m_Data;

        /// <summary>
        /// For GameDataManager in namespace DataManagement this gives
        /// "pl_data_DataManagement.GameDataManager.gd", because typeof(D) formats as the full type
        /// name.
        /// </summary>
        protected static string DataPath { get => $"pl_data_{typeof(D)}.gd"; }

        /// <summary>
        /// All values, that we save/load.
        /// </summary>
        public static D Data
        {
            get
            {
                // The instance is loaded lazily on first access. After that it changes only
                // through Load, Clear, Delete or the error path in GetData.
                if (m_Data == null)
                {
                    m_Data = GetData();
                }
                return m_Data;
            }
        }

        public static bool IsTestBuild
        {
            get => false;
        }

        public static void Clear()
        {
            m_Data = new D();
        }

        public static void Save()
        {
            // Save goes through Data, so calling it before any load first reads the file and then
            // writes it back.
            BinarySerializer.SavePreferences(DataPath, GetFieldsData(Data));
        }

        public static void Delete()
        {
            BinarySerializer.Delete(DataPath);
            // Resetting after the file is gone keeps the in-memory instance in step with the empty
            // disk state.
            Clear();
        }

        public static bool Exists()
        {
            return BinarySerializer.FileExists(DataPath);
        }

        public static void Load()
        {
            m_Data = GetData();
        }

        /// <summary>
        /// Loading data. If cannot loaded or file not exist, returns new data.
        /// </summary>
        internal static D GetData()
        {
            // The new instance holds D's field initializer defaults. It is returned as-is when no
            // file exists, and in that case the try and finally below never run.
            D data = new D();
            if (!Exists())
            {
                return data;
            }

            try
            {
                FieldDataRepository repository = BinarySerializer.LoadPreferences<FieldDataRepository>(DataPath);
                SetFieldsData(data, repository);
                return data;
            }
            catch
            {
                // Any failure while reading or applying the file replaces it with a default
                // instance.
                Debug.LogErrorFormat("Something goes wrong!. Create new file for {0}.", DataPath);
                Delete();
                // Setting m_Data to the same object Save reads means the instance written and the
                // one returned are identical.
                m_Data = data;
                Save();
                return data;
            }
            finally
            {
                // The finally block runs after both the try and the catch path, reading the file
                // again into the same instance.
                FieldDataRepository repository = BinarySerializer.LoadPreferences<FieldDataRepository>(DataPath);
                SetFieldsData(data, repository);
            }
        }

        public static FieldDataRepository GetFieldsData<T>(T target)
        {
            // Only instance fields are collected, public and private, so static fields such as
            // m_Data are never written.
            var fields = target.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
            List<FieldData> infos = new List<FieldData>();
            foreach (var f in fields)
            {
                infos.Add(new FieldData(f.Name, f.FieldType, f.GetValue(target)));
            }

            // The repository stores the concrete runtime type along with the field entries.
            return new FieldDataRepository(infos.ToArray(), target.GetType());
        }

        public static void SetFieldsData<T>(T target, FieldDataRepository repository)
        {
            Dictionary<string, FieldInfo> fields =
                target.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField).ToDictionary(x => x.Name, x => x);

            foreach (var f in repository.Fields)
            {
                // Stored names that are missing on the current type are skipped. Fields absent
                // from the file keep their defaults.
                if (fields.ContainsKey(f.FieldName))
                {
                    fields[f.FieldName].SetValue(target, f.Value);
                }
            }
        }
    }
}
