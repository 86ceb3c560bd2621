// Stand-in for Sirenix.OdinInspector attributes (Odin Inspector, editor-only; they do nothing here).
using System;

namespace Sirenix.OdinInspector
{
    public enum InfoMessageType { Error }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class RequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ValidateInputAttribute : Attribute
    {
        public ValidateInputAttribute(string condition, string defaultMessage = null, InfoMessageType messageType = InfoMessageType.Error)
        {
        }
    }
}
