// Plain stand-in for Odin Inspector's attributes (Sirenix.OdinInspector), which cannot be had here.
// They only shape the editor's inspector, so each keeps the arguments it was given and does nothing.
using System;

namespace Sirenix.OdinInspector
{
    #region Groups

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false, float order = 0)
        {
            GroupID = group;
            ShowLabel = showLabel;
            CenterLabel = centerLabel;
            Order = order;
        }

        public string GroupID { get; }
        public bool ShowLabel { get; set; }
        public bool CenterLabel { get; }
        public float Order { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName, float order = 0)
        {
            GroupID = groupName;
            Order = order;
        }

        public string GroupID { get; }
        public float Order { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HorizontalGroupAttribute : Attribute
    {
        /// <summary>
        /// Odin's HorizontalGroup also takes a width, margins and an order; this stub takes only
        /// the group name.
        /// </summary>
        public HorizontalGroupAttribute(string group)
        {
            GroupID = group;
        }

        public string GroupID { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ButtonGroupAttribute : Attribute
    {
        public ButtonGroupAttribute(string group = "_DefaultGroup")
        {
            GroupID = group;
        }

        public string GroupID { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ToggleGroupAttribute : Attribute
    {
        public ToggleGroupAttribute(string toggleMemberName)
        {
            ToggleMemberName = toggleMemberName;
        }

        public string ToggleMemberName { get; }
    }

    #endregion

    #region Visibility and state

    public class ShowInInspectorAttribute : Attribute
    {
    }

    public class HideMonoScriptAttribute : Attribute
    {
    }

    public class HideLabelAttribute : Attribute
    {
    }

    public class HideInEditorModeAttribute : Attribute
    {
    }

    public class DisableInEditorModeAttribute : Attribute
    {
    }

    public class DisableInPlayModeAttribute : Attribute
    {
    }

    public class ShowIfAttribute : Attribute
    {
        /// <summary>
        /// Odin also lets ShowIf be given just a member name with no value to compare; this stub
        /// requires the value.
        /// </summary>
        public ShowIfAttribute(string memberName, object optionalValue)
        {
            MemberName = memberName;
            Value = optionalValue;
        }

        public string MemberName { get; }
        public object Value { get; }
    }

    public class HideIfAttribute : Attribute
    {
        /// <summary>
        /// Unlike Odin, HideIf here cannot be given a value to compare against.
        /// </summary>
        public HideIfAttribute(string memberName)
        {
            MemberName = memberName;
        }

        public string MemberName { get; }
    }

    public class EnableIfAttribute : Attribute
    {
        public EnableIfAttribute(string memberName)
        {
            MemberName = memberName;
        }

        public string MemberName { get; }
    }

    public class DisableIfAttribute : Attribute
    {
        public DisableIfAttribute(string memberName)
        {
            MemberName = memberName;
        }

        public string MemberName { get; }
    }

    #endregion

    #region Labels

    public class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class LabelWidthAttribute : Attribute
    {
        public LabelWidthAttribute(float width)
        {
            Width = width;
        }

        public float Width { get; }
    }

    #endregion

    #region Drawers

    /// <summary>
    /// Odin's Button also takes a label and a size; this stub takes no arguments.
    /// </summary>
    public class ButtonAttribute : Attribute
    {
    }

    public class EnumPagingAttribute : Attribute
    {
    }

    public class EnumToggleButtonsAttribute : Attribute
    {
    }

    public class ValueDropdownAttribute : Attribute
    {
        public ValueDropdownAttribute(string memberName)
        {
            MemberName = memberName;
        }

        public string MemberName { get; }
    }

    public class CustomValueDrawerAttribute : Attribute
    {
        public CustomValueDrawerAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; }
    }

    public class PropertyRangeAttribute : Attribute
    {
        public PropertyRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; }
        public double Max { get; }
    }

    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float minValue, float maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public float MinValue { get; }
        public float MaxValue { get; }
    }

    public class ListDrawerSettingsAttribute : Attribute
    {
        public bool IsReadOnly { get; set; }
        public bool Expanded { get; set; }
        public string OnTitleBarGUI { get; set; }
        public bool HideAddButton { get; set; }
        public bool DraggableItems { get; set; } = true;
    }

    public enum DictionaryDisplayOptions
    {
        OneLine
    }

    public class DictionaryDrawerSettingsAttribute : Attribute
    {
        public string KeyLabel { get; set; }
        public string ValueLabel { get; set; }
        public DictionaryDisplayOptions DisplayMode { get; set; }
        public bool IsReadOnly { get; set; }
    }

    public class TableMatrixAttribute : Attribute
    {
        public string DrawElementMethod { get; set; }
    }

    #endregion
}
