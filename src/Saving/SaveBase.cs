/*
 * Persists an object's instance fields to one text file and restores them. Save turns every field
 * into a line through FieldData, and Load reads the lines back and assigns fields matched by name.
 * Derived classes supply the fields, and inspector buttons run Save, Load, Clear and Delete. When
 * reading fails, Load deletes the file and saves again.
 */
using Sirenix.OdinInspector;
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using UnityEngine;

namespace Saving
{
[Serializable]
public class SaveBase
{
    /// <summary>
    /// Path to the file with saved objects
    /// </summary>
    private const string FieldsDataPath = "mini_m3_data";

    /// <summary>
    /// Save date using reflection
    /// </summary>
    [ButtonGroup("_DefaultGroup")]
    public void Save()
    {
        string path = BinarySerializer.GetFullPath(FieldsDataPath, "txt");
        // One line per field, in the order GetFields returns them; the file is then read back and
        // logged line by line.
        File.WriteAllLines(path, GetFieldsData());

        foreach (var line in File.ReadAllLines(path)) {
            Debug.Log(line);
        }
    }

    /// <summary>
    /// Load date using reflection
    /// </summary>
    [ButtonGroup("_DefaultGroup")]
    public void Load()
    {
        string[] lines = null;

        try
        {
            lines = File.ReadAllLines(BinarySerializer.GetFullPath(FieldsDataPath, "txt"));
            // The finally block still runs after this return, so the fields are set from the file
            // on both the normal and the failed path.
            return;
        }
        catch
        {
            Debug.LogError ("Wrong save type. File cleaned esaved");
            // Delete resets every field to its default first, so the Save that follows writes a
            // file of default values, which finally then reads back.
            Delete();
            Save();
            return;
        }
        finally
        {
            lines = File.ReadAllLines(BinarySerializer.GetFullPath(FieldsDataPath, "txt"));
            SetFieldsData (lines) ;
        }
    }

    /// <summary>
    /// Clear all saving fields
    /// </summary>
    [ButtonGroup("_DefaultGroup")]
    public void Clear()
    {
        ClearFieldsData();
    }

    /// <summary>
    /// Clear and delete saving files
    /// </summary>
    [ButtonGroup("_DefaultGroup")]
    public void Delete()
    {
        Clear();
        File.Delete(BinarySerializer.GetFullPath(FieldsDataPath, "txt"));
    }

    /// <summary>
    /// Gets the fields data.
    /// </summary>
    /// <returns>The fields data.</returns>
    protected string[] GetFieldsData()
    {
        // Instance only, so the static FieldsDataPath constant is never written; private fields
        // come from the runtime type itself.
        var fields = GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic
            | BindingFlags.Instance | BindingFlags.GetField);

        var data = new string[fields.Length];
        for (int i = 0; i < fields.Length; i++)
        {
            var fieldData = new FieldData(fields[i].Name, fields[i].FieldType, fields[i].GetValue(this));
            data[i] = fieldData.ToString();
            Debug.LogFormat("line n{0}: {1}; field {2} with value {3}", i, data[i], fields[i], fields[i].GetValue(this));
        }

        return data;
    }

    /// <summary>
    /// Sets the fields data from lines array.
    /// </summary>
    /// <param name="lines">Lines.</param>
    protected void SetFieldsData(string[] lines)
    {
        var fields = GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField).ToDictionary(f => f.Name, f => f);

        foreach (var line in lines)
        {
            var data = FieldData.FromString(line);
            if (fields.ContainsKey(data.FieldName))
            {
                // Lines naming no field of this type are skipped, and fields missing from the file
                // keep their current values.
                fields[data.FieldName].SetValue(this, data.Value);
            }
        }
    }

    /// <summary>
    /// Clears the fields data.
    /// </summary>
    protected void ClearFieldsData()
    {
        var fields = GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField).ToDictionary(f => f.Name, f => f);
        
        foreach (var field in fields)
        {
            field.Value.SetValue(this, GetDefaultValue(field.Value.FieldType));
        }
    }

    /// <summary>
    /// Gets the default value of the object with type <paramref name="t"/>
    /// </summary>
    /// <remarks>Not well supported!</remarks>
    /// <returns>The default value.</returns>
    /// <param name="t">T.</param>
    protected object GetDefaultValue(Type t)
    {
        if (t.IsValueType)
        {
            // For value types this yields the zero value, e.g. 0 for int and false for bool;
            // strings and other reference types get null.
            return Activator.CreateInstance(t);
        }
        return null;
    }

}
}
