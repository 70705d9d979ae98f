using System;
using UnityEngine;

public class RenderSettingsChanger : MonoBehaviour
{
	private RenderSettingsChanger.CustomRenderSettings _defaultRenderSettings;

	private void Awake()
	{
	}

	public void SetDefaultRenderSettings()
	{
	}

	public void ChangeRenderSettings(RenderSettingsChanger.CustomRenderSettings renderSettings)
	{
	}

	/// <summary>
	/// Serializable so Unity saves these settings with the component and shows them in the
	/// inspector.
	/// </summary>
	[Serializable]
	public class CustomRenderSettings
	{
		/// <summary>
		/// Each section below has its own enabled flag, checked apart from this top-level one.
		/// </summary>
		public bool enabled;
		public RenderSettingsChanger.CustomRenderSettings.CustomSkybox customSkybox;
		public RenderSettingsChanger.CustomRenderSettings.CustomSunSource customSunSource;
		public RenderSettingsChanger.CustomRenderSettings.CustomLightningColor customLightningColor;
		public RenderSettingsChanger.CustomRenderSettings.CustomFog customFog;

		[Serializable]
		public class CustomLightningColor
		{
			public bool enabled;
			/// <summary>
			/// AmbientMode picks which colours below apply: Trilight uses sky, equator and ground,
			/// Flat uses ambient.
			/// </summary>
			public UnityEngine.Rendering.AmbientMode lightningSource;
			public float intensityMultiplier;
			/// <summary>
			/// Alpha is hidden in the colour picker because ambient light ignores it.
			/// </summary>
			[ColorUsage(false)]
			public Color skyColor;
			[ColorUsage(false)]
			public Color equatorColor;
			[ColorUsage(false)]
			public Color groundColor;
			[ColorUsage(false)]
			public Color ambientColor;

			private bool IsSourceSkybox()
			{
				bool result;
				result = default(bool);
				return result;
			}

			private bool IsSourceTrilight()
			{
				bool result;
				result = default(bool);
				return result;
			}

			private bool IsSourceFlat()
			{
				bool result;
				result = default(bool);
				return result;
			}
		}

		[Serializable]
		public class CustomFog
		{
			public bool enabled;
			public Color fogColor;
			public FogMode fogMode;
			public Vector2 fogDistances;
			public float fogDensity;

			private bool IsFogLinear()
			{
				bool result;
				result = default(bool);
				return result;
			}

			private bool IsFogExponential()
			{
				bool result;
				result = default(bool);
				return result;
			}
		}

		[Serializable]
		public class CustomSkybox
		{
			public bool enabled;
			public Material skyboxMaterial;
		}

		[Serializable]
		public class CustomSunSource
		{
			public bool enabled;
			public Light sunSourceLight;
		}
	}
}
