using System;

/// <summary>
/// Use attribute of this type to check if filed should be serialized or not
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class StoredDataAttribute : Attribute
{
    public string MethodToInvoke;

    public StoredDataAttribute()
    { }
}
