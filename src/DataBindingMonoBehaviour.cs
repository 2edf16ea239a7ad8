/*
 * Polls the registered field and property bindings every frame and calls a binding's callback when
 * the value it reads differs from the one it saw last; BindField and BindProperty skip a binding
 * equal to one already held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DataBindingMonoBehaviour : BaseMonoBehaviour
{
    List<DataBinding> bindings = new List<DataBinding>();

    public void Update()
    {
        if (this.bindings == null && !this.bindings.Any())
        {
            return;
        }

        this.bindings.ForEach(binding =>
        {
            // object.Equals compares boxed values by content, so an unchanged int or string does
            // not fire.
            if (object.Equals(binding.GetCurrentValue(), binding.previousValue))
            {
                return;
            }

            binding.onChange.Invoke();
            // Reread after the callback, so a value the callback itself changes becomes the new
            // baseline and does not fire again next frame.
            binding.previousValue = binding.GetCurrentValue();
        });
    }

    public void BindField(object obj, string field, Action onChange)
    {
        FieldBinding binding = new FieldBinding(obj, field, onChange);

        if (!this.bindings.Any(b => b.Equals(binding)))
        {
            this.bindings.Add(binding);
        }
    }

    public void BindProperty(object obj, string field, Action onChange)
    {
        PropertyBinding binding = new PropertyBinding(obj, field, onChange);

        if (!this.bindings.Any(b => b.Equals(binding)))
        {
            this.bindings.Add(binding);
        }

    }
}
