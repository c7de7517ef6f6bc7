// Stand-in for Odin Inspector (Sirenix.OdinInspector): the inspector attributes do nothing at run
// time; the serialized base classes are a plain MonoBehaviour and ScriptableObject.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Odin's version also serializes fields that Unity cannot, such as dictionaries, through its
    /// own serializer; here only Unity's own serialization applies.
    /// </summary>
    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public class SerializedScriptableObject : ScriptableObject
    {
    }

    public struct ValueDropdownItem<T>
    {
        public string Text;
        public T Value;

        public ValueDropdownItem(string text, T value)
        {
            Text = text;
            Value = value;
        }
    }

    /// <summary>
    /// Odin's list also has an Add(text, value) overload; this stub has only Add(value).
    /// </summary>
    public class ValueDropdownList<T> : List<ValueDropdownItem<T>>
    {
        // An item shown by its value's text.
        public void Add(T value)
        {
            base.Add(new ValueDropdownItem<T>(value == null ? string.Empty : value.ToString(), value));
        }
    }

    public class RequiredAttribute : Attribute
    {
        public RequiredAttribute(string message = null)
        {
        }
    }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, bool animate = true)
        {
        }
    }

    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float min, float max, bool showFields = false)
        {
        }
    }

    public class SuffixLabelAttribute : Attribute
    {
        public SuffixLabelAttribute(string label)
        {
        }
    }

    public class ListDrawerSettingsAttribute : Attribute
    {
        public string OnTitleBarGUI { get; set; }
        public bool ShowIndexLabels { get; set; }
        public string ListElementLabelName { get; set; }
        public string CustomAddFunction { get; set; }
    }

    public class HorizontalGroupAttribute : Attribute
    {
        public HorizontalGroupAttribute(string group = null)
        {
        }
    }

    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string group, float order = 0)
        {
        }
    }

    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name = null)
        {
        }
    }

    public class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text)
        {
        }
    }

    public class ReadOnlyAttribute : Attribute
    {
    }

    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title)
        {
        }
    }

    public class ValueDropdownAttribute : Attribute
    {
        public ValueDropdownAttribute(string valuesGetter)
        {
        }
    }

    public class EnumToggleButtonsAttribute : Attribute
    {
    }

    public class HideReferenceObjectPickerAttribute : Attribute
    {
    }
}
