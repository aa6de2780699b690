using System;
using System.Reflection;

namespace Game.Tests
{
	/// <summary>
	/// Reaches what the tests set up as a scene or an earlier step would have left it: the fields
	/// and properties (private setters and statics included) of the game's classes, declared on a
	/// class or its base classes, and their private methods.
	/// </summary>
	internal static class Reflect
	{
		private const BindingFlags kAll = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Sets a field or a property declared on the target's class or a base class; for a static,
		/// the target is null and type names the class.
		/// </summary>
		public static void Set(object target, string name, object value, Type type = null)
		{
			for (type = type ?? target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, kAll | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					field.SetValue(target, value);
					return;
				}
				PropertyInfo property = type.GetProperty(name, kAll | BindingFlags.DeclaredOnly);
				if (property != null && property.GetSetMethod(true) != null)
				{
					property.GetSetMethod(true).Invoke(target, new[] { value });
					return;
				}
			}
			throw new MissingMemberException(target?.GetType().Name, name);
		}

		public static T Get<T>(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, kAll | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return (T)field.GetValue(target);
				}
				PropertyInfo property = type.GetProperty(name, kAll | BindingFlags.DeclaredOnly);
				if (property != null)
				{
					return (T)property.GetValue(target);
				}
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		public static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, kAll).Invoke(target, args);
		}
	}
}
