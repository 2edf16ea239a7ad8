/*
 * Base of a polled change watcher: it pairs an object and a member name with a callback and stores
 * the last seen value, which subclasses read in GetCurrentValue.
 */
using System;
using UnityEngine;

[Serializable]
public class DataBinding : IEquatable<DataBinding>
{
    public object obj;
    public string field;
    public object previousValue;
    public Action onChange;

    public DataBinding(object obj, string field, Action onChange)
    {
        this.obj = obj;
        this.field = field;
        // Seeded with the current value so the first poll does not fire onChange; subclass
        // overrides work here because obj and field are already set.
        this.previousValue = this.GetCurrentValue();
        this.onChange = onChange;
    }

    public virtual object GetCurrentValue() { return null; }

    public bool Equals(DataBinding other)
    {
        // Matches on the object's hash code and the member name, so two bindings to one member of
        // one object count as duplicates.
        return this.obj.GetHashCode() == other.obj.GetHashCode() && this.field == other.field;
    }
}
