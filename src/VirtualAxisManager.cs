/*
 * Merges real input axes with virtual ones set from code, keeping per-name lists in a lazily
 * created private singleton behind static methods. For a registered name, GetAxis returns the real
 * Input value when it is not near zero, else the first non-zero virtual value, else 0.
 * Unregistered names go straight to Input.GetAxis.
 */
using System.Collections.Generic;
using UnityEngine;

public class VirtualAxisManager
{
    private static VirtualAxisManager _instance;

    private static VirtualAxisManager Instance
    {
        get { return _instance ?? (_instance = new VirtualAxisManager()); }
    }

    private readonly Dictionary<string, List<VirtualAxis>> _virtualAxisDictionary =
        new Dictionary<string, List<VirtualAxis>>();

    private VirtualAxisManager()
    { }

    public static float GetAxis(string axisName)
    {
        return Instance._virtualAxisDictionary.ContainsKey(axisName)
            ? GetVirtualAxisValue(Instance._virtualAxisDictionary[axisName], axisName)
            : Input.GetAxis(axisName);
    }

    private static float GetVirtualAxisValue(List<VirtualAxis> virtualAxisList, string axisName)
    {
        var originalInputValue = Input.GetAxis(axisName);

        // Example: real input 0 and virtual values [0, -1, 0.5] give -1, the first non-zero in
        // registration order. Approximately makes tiny values count as zero.
        if (!Mathf.Approximately(originalInputValue, 0))
        {
            return originalInputValue;
        }

        for (int i = 0; i < virtualAxisList.Count; i++)
        {
            var virtualInputValue = virtualAxisList[i].Value;
            if (!Mathf.Approximately(virtualInputValue, 0))
            {
                return virtualInputValue;
            }
        }

        return 0;
    }

    public static void AddVirtualAxis(VirtualAxis virtualAxis)
    {
        if (!Instance._virtualAxisDictionary.ContainsKey(virtualAxis.Name))
        {
            // The list is created on the first add for a name; adding the same instance twice
            // registers it twice.
            Instance._virtualAxisDictionary[virtualAxis.Name] = new List<VirtualAxis>();
        }

        Instance._virtualAxisDictionary[virtualAxis.Name].Add(virtualAxis);
    }
    public static void RemoveVirtualAxis(VirtualAxis virtualAxis)
    {
        if (Instance._virtualAxisDictionary.ContainsKey(virtualAxis.Name))
        {
            // Removes one occurrence. The name keeps its possibly empty list, so GetAxis returns 0
            // for near-zero real input.
            Instance._virtualAxisDictionary[virtualAxis.Name].Remove(virtualAxis);
        }
    }
}
