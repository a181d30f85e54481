using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Alvolix
{
	/// <summary>
	/// Extensions to enumerations. mainly used to give displayed Text used in a selectioncombobox
	/// </summary>
	/// we use the Description attribute to retrieve the displayed text from an enum.
	/// it is to be used like: variablename.ToName()  ToName is here defined as extension to any enumeration
	public static class EnumExtensions
	{
		public static T GetAttribute<T>(this Enum value) where T : Attribute
		{
			var type = value.GetType();
			// This relies on ToString giving a single member name. A value that matches no member,
			// or combined flags, makes memberInfo empty and indexing it throws.
			var memberInfo = type.GetMember(value.ToString());
			var attributes = memberInfo[0].GetCustomAttributes(typeof(T), false);

			return attributes.Length > 0
			  ? (T)attributes[0]
			  : null;
		}

		public static string ToName(this Enum value)
		{
			var attribute = value.GetAttribute<DescriptionAttribute>();
			// Members without a Description attribute fall back to their plain enum name.
			return attribute == null ? value.ToString() : attribute.Description;
		}
	}
}
