/*
 * Binding that reads a public instance field by name through reflection on each poll.
 */
using System;
using UnityEngine;

[Serializable]
public class FieldBinding : DataBinding
{
    public FieldBinding(object obj, string field, Action onChange) : base(obj, field, onChange)
    {

    }

    public override object GetCurrentValue()
    {
        // A name that matches no public field makes GetField return null, so this throws.
        return this.obj.GetType().GetField(this.field).GetValue(this.obj);
    }
}
