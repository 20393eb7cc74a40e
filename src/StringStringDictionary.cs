using System;


/// <summary>
/// Example of the minimal amount of code needed to make a serializable dictionary concrete class.
/// This just creates a concrete dictionary class that maps strings to strings.
/// </summary>
[Serializable]
public class StringStringDictionary : SerializableDictionary<string, string>
{
}
