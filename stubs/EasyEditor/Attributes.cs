// Stand-in for the EasyEditor inspector library: the attributes the scripts put on fields and methods.
// Plain attributes that keep their settings; there is no inspector here.
using System;

namespace EasyEditor
{
    /// <summary>
    /// Places a field or method (shown as a button) in an inspector group, in a given order, drawn
    /// by a given renderer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class InspectorAttribute : Attribute
    {
        public string group = "";
        public int order;
        public string rendererType = "";
    }

    /// <summary>
    /// Shows the member only while the named method, field or property gives the value (true by
    /// default).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public class VisibilityAttribute : Attribute
    {
        public string id;
        public object value;

        public VisibilityAttribute(string id)
            : this(id, true)
        {
        }

        public VisibilityAttribute(string id, object value)
        {
            this.id = id;
            this.value = value;
        }
    }

    /// <summary>
    /// Shows a message box by the member; with an id it shows only while that member gives the value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public class MessageAttribute : Attribute
    {
        public string text = "";
        public MessageType messageType = MessageType.Info;
        public string id = "";
        public object value = true;

        public MessageAttribute()
        {
        }
    }

    /// <summary>Shows the member without letting it be changed.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    /// <summary>Shows an enum field as a set of flags.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class EnumFlagAttribute : Attribute
    {

        public EnumFlagAttribute()
        {
        }
    }
}
