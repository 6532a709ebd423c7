// Stand-in for the inspector attributes ReadOnly, Reorderable, EditorButton and UnityEditorHelper.Layer: they only mark fields and methods for the editor.
using System;

[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public class ReorderableAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : Attribute
{
}

namespace UnityEditorHelper
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LayerAttribute : Attribute
    {
    }
}
