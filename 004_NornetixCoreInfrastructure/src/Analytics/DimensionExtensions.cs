/*
 * Turns a Dimension into the parameter name used for tracking. It uses the member's Description
 * attribute when there is one and otherwise builds a lowercase name.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel;

namespace Nornetix.Core.Infrastructure.Analytics
{
    public static class DimensionExtensions
    {
        public static string GetParameterName(this Dimension dimension)
        {
            string parameterName = null;
            var memberInfo = typeof(Dimension).GetMember(dimension.ToString()).FirstOrDefault();

            if (memberInfo != null)
            {
                var attribute = (DescriptionAttribute)memberInfo.GetCustomAttributes(
                    typeof(DescriptionAttribute), false).FirstOrDefault();

                if (attribute != null)
                    parameterName = attribute.Description;
            }

            // The fallback lowercases the member text, so ItemType becomes dim_itemtype. An
            // undefined value such as (Dimension)99 finds no member and becomes dim_99.
            if (string.IsNullOrEmpty(parameterName))
                parameterName = $"dim_{dimension.ToString().ToLowerInvariant()}";

            return parameterName;
        }
    }
}
