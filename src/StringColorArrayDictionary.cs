using System;
using UnityEngine;


/// <summary>
/// Example of the minimal amount of code needed to make a serializable dictionary concrete class.
/// This class maps strings to arrays of colors.
/// </summary>
[Serializable]
public class StringColorArrayDictionary : SerializableDictionary<string, Color[], ColorArrayStorage>
{
}
