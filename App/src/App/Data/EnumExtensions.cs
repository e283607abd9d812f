/*
 * Reads the `DescriptionAttribute` on an enum member's field and returns that attribute's `Value`.
 */
using System;
using System.Linq;

namespace App.Data
{
	internal static class EnumExtensions
	{
		public static string GetDescription(this Enum value)
		{
			return (value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault<object>() as DescriptionAttribute).Value;
		}
	}
}
