/*
 * Returns the text of an enum value's DescriptionAttribute, or the value's name when its member
 * has no such attribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace BaseComponents
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            // Looks up the field named by ToString, so the value must match exactly one named
            // member.
            var attribute = Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute)) as DescriptionAttribute;

            if (attribute != null)
            {
                return attribute.Description;
            }

            return value.ToString();
        }
    }
}
