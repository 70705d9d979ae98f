/*
 * Reflection helpers over all assemblies loaded in the current AppDomain, for finding concrete
 * subtypes or creating an instance by full type name, plus a whitespace-stripping string
 * extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanbenex.MarketingSDK.Core.Utilities
{
	public static class GenericUtilities
	{
		/// <summary>
		/// The concrete classes, in every loaded assembly, that derive from or implement the base type.
		/// </summary>
		public static List<Type> GetInheritedClassTypes(Type baseType)
		{
			return AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(assembly => assembly.GetTypes())
				.Where(type => type.IsClass && !type.IsAbstract && type != baseType && baseType.IsAssignableFrom(type))
				.ToList();
		}

		/// <summary>
		/// Joins the results for each base type and drops duplicates, so a class deriving from two
		/// of them appears once.
		/// </summary>
		public static List<Type> GetInheritedClassTypes(params Type[] baseTypes)
		{
			return baseTypes.SelectMany(GetInheritedClassTypes).Distinct().ToList();
		}

		public static T CreateInstanceFromTypeName<T>(string typeFullName, string fallbackTypeFullName, params object[] constructorParameters) where T : class
		{
			string typeName = string.IsNullOrEmpty(typeFullName) ? fallbackTypeFullName : typeFullName;
			if (string.IsNullOrEmpty(typeName))
			{
				return null;
			}
			// The first assembly that defines the name supplies the type, and null comes back if
			// none does or the instance isn't a T.
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(typeName)).FirstOrDefault(t => t != null);
			return type == null ? null : Activator.CreateInstance(type, constructorParameters) as T;
		}

		public static string RemoveWhitespace(this string input)
		{
			return new string(input.Where(c => !char.IsWhiteSpace(c)).ToArray());
		}
	}
}
