/*
 * Keeps static lookups from strings to Unity key codes, an array of key codes, and a three-state
 * input mode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Reflection
{
	internal static class KeyBindings
	{
		private static Dictionary<string, KeyCode> keyCodeLookup;

		private static KeyCode[] allKeyCodes;

		private static Dictionary<string, KeyCode> keypadAliases;

		private enum InputMode
		{
			Off,
			Hold,
			Toggle
		}
	}
}
