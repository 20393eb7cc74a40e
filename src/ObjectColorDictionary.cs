using System;
using UnityEngine;


/// <summary>
/// Example of the minimal amount of code needed to make a serializable dictionary concrete class.
/// This just creates a concrete dictionary class that maps objects to colors.
/// </summary>
[Serializable]
public class ObjectColorDictionary : SerializableDictionary<UnityEngine.Object, Color>
{
}
