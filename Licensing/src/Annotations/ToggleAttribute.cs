/*
 * Marks code elements with three boolean flags, all true until a setter clears them. The flags are
 * private fields reached only through getter and setter methods, not properties, so attribute
 * usage syntax cannot set them by name and every applied instance reads true.
 */
using System;

namespace Annotations
{
    /// <summary>
    /// Not passed on to derived types, and one element may carry several instances.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false), System.Runtime.InteropServices.ComVisible(true)]
    sealed class ToggleAttribute : System.Attribute
    {
        bool enabled; bool visible; bool browsable;

        public bool Enabled() { return enabled; }
        public void SetEnabled(bool value) { enabled = value; }
        public bool Visible() { return visible; }
        public void SetVisible(bool value) { visible = value; }
        public bool Browsable() { return browsable; }
        public void SetBrowsable(bool value) { browsable = value; }

        public ToggleAttribute() { enabled = visible = browsable = true; }

    }
}
