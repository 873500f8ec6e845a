// Stand-in for Odin Inspector, which cannot run here: its attributes only shape the editor, so they
// change nothing at run time, and its serialized asset is a plain ScriptableObject.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : ScriptableObject
    {
    }

    public enum ButtonSizes
    {
        Large,
    }

    public class TabGroupAttribute : Attribute
    {
        public TabGroupAttribute(string p_group)
        {
        }
    }

    public class ButtonAttribute : Attribute
    {
        public string Name;

        public ButtonAttribute(ButtonSizes p_size)
        {
        }
    }

    public class ShowOdinSerializedPropertiesInInspectorAttribute : Attribute
    {
    }
}
