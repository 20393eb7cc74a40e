/*
 * Lets a MonoBehaviour snapshot and restore its StoredData-marked fields by reflection. GetData
 * records the name, declared type and current value of each marked field in a FieldDataRepository,
 * along with the runtime type. SetData writes each stored value back to the field of the same
 * name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public abstract class StoredDataBehavior : MonoBehaviour, IStoredData
{
    public FieldDataRepository GetData()
    {
        // Private fields declared in base classes are not returned here. FlattenHierarchy only
        // affects static members, which are excluded anyway.
        FieldInfo[] field_info = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);

        var lst_field_info = new List<FieldData>();

        // Get all field info, that marked with StoredDataAttribute
        foreach (var info in field_info)
        {

            foreach (object attr in info.GetCustomAttributes(true))
            {
                // This is an exact type comparison, so attributes derived from StoredDataAttribute
                // do not mark a field.
                if (attr.GetType() == typeof(StoredDataAttribute))
                {
                    FieldData field_data = new FieldData(info.Name, info.FieldType, info.GetValue(this));

                    lst_field_info.Add(field_data);

                    // add only 1 time marked field, and exit from internal foreach
                    break;
                }
            }
        }

        return new FieldDataRepository(lst_field_info.ToArray(), this.GetType());
    }

    public void SetData(FieldDataRepository repository)
    {
        Dictionary<string, FieldInfo> cached_fields = this.GetType().GetFields(BindingFlags.Instance | 
                                                                               BindingFlags.Public   | 
                                                                               BindingFlags.NonPublic).ToDictionary(f => f.Name, f => f);

        foreach (var field_data in repository.Fields)
        {
            // Names without a matching field are skipped. The lookup covers every instance field,
            // marked or not, and SetValue throws if the stored value does not fit the field type.
            if (cached_fields.ContainsKey(field_data.FieldName))
            {
                cached_fields[field_data.FieldName].SetValue(this, field_data.Value);
            }
        }
    }
}
