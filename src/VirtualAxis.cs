/*
 * Named axis value set by code; VirtualAxisManager files it under its Name when added.
 */
using UnityEngine;

public class VirtualAxis
{
	public string Name { get; set; }
	public float Value { get; set; }

	public VirtualAxis(string name)
	{
		Name = name;
	}
}
