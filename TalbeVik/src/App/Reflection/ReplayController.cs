using TalbeVik.Settings;
using UnityEngine;

namespace App.Reflection
{
	internal class ReplayController
	{
		/// <summary>
		/// This is the controller's only field. Its type comes from TalbeVik.Settings.
		/// </summary>
		private ReplaySettings settings;
	}
}
