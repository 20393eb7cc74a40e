/*
 * Maps Quaternion keys to MyClass values; Unity serializes MyClass's two public fields because the
 * class is marked Serializable.
 */
using System;
using UnityEngine;



/// <summary>
/// Example of the minimal amount of code needed to make a serializable dictionary concrete class.
/// This class maps Quaternions to MyClass instances.
/// </summary>
[Serializable]
public class QuaternionMyClassDictionary : SerializableDictionary<Quaternion, MyClass>
{
}

[Serializable]
public class MyClass
{
	public int i;
	public string str;
}
