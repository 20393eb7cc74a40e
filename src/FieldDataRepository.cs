using UnityEngine;
using System;

[Serializable]
public class FieldDataRepository
{
    public Type ObjectType;

    /// <summary>
    /// Stored {0} value, gameObject stored in this instance
    /// Stored {1} value, {0} fields, that should will be getted with reflectoin, and restored by name
    /// </summary>
    public const string MainFormat = "{0}:{1}";

    public const string MinorFormat = "{0},"; 

    public FieldData[] Fields;

    public FieldDataRepository() { }

    public FieldDataRepository(FieldData[] fields, Type objectType)
    {
        Fields       = fields;
        ObjectType = objectType;
    }

    public override string ToString()
    {
        Debug.Log("Type " + ObjectType);

        return BinarySerializer.SerializeToString(this);
    }

    public static FieldDataRepository FromString(string s)
    {
        return BinarySerializer.LoadPreferencesBase64<FieldDataRepository>(s);
    }
}

[Serializable]
public struct FieldData
{
    public string  FieldName;  // what field it belong
    public Type    FieldType;  // type for cast
    public object  Value;      // data array

    /// <summary>
    /// {0} must be FieldName
    /// {1} must be FieldType        Type.GetType()
    /// {2} must be actual value     Type == Boolean -> Boolean.Parse()
    /// Example: "deviceId:System.String:0123456789abcdef"
    /// </summary>
    public const string Format = "{0};{1};{2}"; 

    public FieldData(string f_name, Type f_type, object f_value)
    {
        FieldName = f_name;
        FieldType = f_type;
        Value     = f_value;
    }

    public override string ToString()
    {
        return BinarySerializer.SerializeToString(this);
    }

    public static FieldData FromString(string s)
    {
        return BinarySerializer.LoadPreferencesBase64<FieldData>(s);
    }
}
