/*
 * Binding that reads a public instance property by name through reflection on each poll, and
 * throws if no such property exists.
 */
using System;
using UnityEngine;

[Serializable]
public class PropertyBinding : DataBinding
{
    public PropertyBinding(object obj, string field, Action onChange) : base(obj, field, onChange)
    {

    }

    public override object GetCurrentValue()
    {
        return this.obj.GetType().GetProperty(this.field).GetValue(this.obj, null);
    }
}
