/*
 * Gives each BasicTypes value a readable label: the text of the DescriptionAttribute on its enum
 * field when it has one, otherwise the member's name.
 */
using System.ComponentModel;

namespace Vector.MCD.LinkMap.DataModel
{
    public static class BasicTypesExtensions
    {
        public static string GetDescription(this BasicTypes value)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }
    }
}
