/*
 * Stores static state: separator strings, a string-to-Type alias map, and two separate arrays of
 * Type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace App.Reflection
{
	internal static class ReflectionHelpers
	{
		private static readonly string[] separators;

		private static IDictionary<string, Type> typeAliases;

		private static Type[] fallbackTypes;

		private static Type[] knownTypes;
	}
}
