using System;
using UnityEngine;


/// <summary>
/// Example of the minimal amount of code needed to make a serializable dictionary storage class.
/// This just creates a concrete class that is a wrapper around an array.
/// </summary>
/// <remarks>
/// Before Unity 4.5, you were forced to wrap the array in a concrete class, because 
/// it cannot serialize a multi-dimensional array directly.
/// 
/// In Unity 4.5 and later, arrays of arrays are supported.
/// </remarks>
[Serializable]
public class ColorArrayStorage : SerializableDictionary.Storage<Color[]>
{
}
