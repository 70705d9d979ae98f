using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.Utilities
{
	public static class GenericUtilities
	{
		public static List<Type> GetInheritedClassTypes(Type baseType)
		{
			return default(List<Type>);
		}

		public static List<Type> GetInheritedClassTypes(params Type[] baseTypes)
		{
			return default(List<Type>);
		}

		/// <summary>
		/// Instantiates the type named by typeFullName as T, with fallbackTypeFullName as the
		/// alternative type name.
		/// </summary>
		public static T CreateInstanceFromTypeName<T>(string typeFullName, string fallbackTypeFullName, params object[] constructorParameters) where T : class
		{
			return default(T);
		}

		/// <summary>
		/// Extension method, so it is callable as text.RemoveWhitespace().
		/// </summary>
		public static string RemoveWhitespace(this string input)
		{
			return default(string);
		}
	}
}
