/*
 * Swaps the scene's skybox, sun, ambient lighting and fog between presets supplied by callers and
 * the values the scene had when this component woke. Awake copies the current RenderSettings into
 * a preset whose sections are all enabled, except that the fog flag records whether fog was on.
 * ChangeRenderSettings then takes each section from either the given preset or that snapshot, and
 * the lighting and fog sections write themselves into RenderSettings. Both public methods read the
 * snapshot, so they rely on Awake having run first.
 */
using System;
using UnityEngine;

public class RenderSettingsChanger : MonoBehaviour
{
	private RenderSettingsChanger.CustomRenderSettings _defaultRenderSettings;

	private void Awake()
	{
		_defaultRenderSettings = new RenderSettingsChanger.CustomRenderSettings
		{
			enabled = true,
			customSkybox = new CustomRenderSettings.CustomSkybox { enabled = true, skyboxMaterial = RenderSettings.skybox },
			customSunSource = new CustomRenderSettings.CustomSunSource { enabled = true, sunSourceLight = RenderSettings.sun },
			customLightningColor = new CustomRenderSettings.CustomLightningColor
			{
				enabled = true,
				lightningSource = RenderSettings.ambientMode,
				intensityMultiplier = RenderSettings.ambientIntensity,
				skyColor = RenderSettings.ambientSkyColor,
				equatorColor = RenderSettings.ambientEquatorColor,
				groundColor = RenderSettings.ambientGroundColor,
				ambientColor = RenderSettings.ambientLight
			},
			customFog = new CustomRenderSettings.CustomFog
			{
				enabled = RenderSettings.fog,
				fogColor = RenderSettings.fogColor,
				fogMode = RenderSettings.fogMode,
				fogDistances = new Vector2(RenderSettings.fogStartDistance, RenderSettings.fogEndDistance),
				fogDensity = RenderSettings.fogDensity
			}
		};
	}

	public void SetDefaultRenderSettings()
	{
		ChangeRenderSettings(_defaultRenderSettings);
	}

	/// <summary>
	/// Applies each enabled section of the given settings and the defaults remembered in Awake for the rest, so a
	/// game without custom settings gets the defaults back.
	/// </summary>
	public void ChangeRenderSettings(RenderSettingsChanger.CustomRenderSettings renderSettings)
	{
		// A null preset, or one with its master flag off, restores every section from the
		// snapshot.
		RenderSettingsChanger.CustomRenderSettings custom = renderSettings != null && renderSettings.enabled ? renderSettings : _defaultRenderSettings;

		// Fallback works section by section: a preset with only fog enabled keeps its own fog but
		// gets the snapshot's skybox, sun and lighting.
		RenderSettings.skybox = (custom.customSkybox.enabled ? custom.customSkybox : _defaultRenderSettings.customSkybox).skyboxMaterial;
		RenderSettings.sun = (custom.customSunSource.enabled ? custom.customSunSource : _defaultRenderSettings.customSunSource).sunSourceLight;
		(custom.customLightningColor.enabled ? custom.customLightningColor : _defaultRenderSettings.customLightningColor).Apply();
		(custom.customFog.enabled ? custom.customFog : _defaultRenderSettings.customFog).Apply();
	}

	/// <summary>
	/// Serializable so presets can be edited in the Unity inspector as nested fields; each section
	/// carries its own enabled flag.
	/// </summary>
	[Serializable]
	public class CustomRenderSettings
	{
		public bool enabled;
		public RenderSettingsChanger.CustomRenderSettings.CustomSkybox customSkybox;
		public RenderSettingsChanger.CustomRenderSettings.CustomSunSource customSunSource;
		public RenderSettingsChanger.CustomRenderSettings.CustomLightningColor customLightningColor;
		public RenderSettingsChanger.CustomRenderSettings.CustomFog customFog;

		[Serializable]
		public class CustomLightningColor
		{
			public bool enabled;
			public UnityEngine.Rendering.AmbientMode lightningSource;
			public float intensityMultiplier;
			/// <summary>
			/// ColorUsage(false) hides the alpha channel in the inspector color picker.
			/// </summary>
			[ColorUsage(false)]
			public Color skyColor;
			[ColorUsage(false)]
			public Color equatorColor;
			[ColorUsage(false)]
			public Color groundColor;
			[ColorUsage(false)]
			public Color ambientColor;

			public void Apply()
			{
				// The mode is always written, but only the values that mode uses follow; Trilight
				// sets three colors and leaves intensity untouched, and any other mode sets
				// nothing else.
				RenderSettings.ambientMode = lightningSource;
				if (IsSourceSkybox())
				{
					RenderSettings.ambientIntensity = intensityMultiplier;
				}
				else if (IsSourceTrilight())
				{
					RenderSettings.ambientSkyColor = skyColor;
					RenderSettings.ambientEquatorColor = equatorColor;
					RenderSettings.ambientGroundColor = groundColor;
				}
				else if (IsSourceFlat())
				{
					RenderSettings.ambientLight = ambientColor;
				}
			}

			private bool IsSourceSkybox()
			{
				return lightningSource == UnityEngine.Rendering.AmbientMode.Skybox;
			}

			private bool IsSourceTrilight()
			{
				return lightningSource == UnityEngine.Rendering.AmbientMode.Trilight;
			}

			private bool IsSourceFlat()
			{
				return lightningSource == UnityEngine.Rendering.AmbientMode.Flat;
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

			/// <summary>
			/// An enabled section turns fog on; the defaults' section carries whether the scene had fog.
			/// </summary>
			public void Apply()
			{
				RenderSettings.fog = enabled;
				RenderSettings.fogColor = fogColor;
				RenderSettings.fogMode = fogMode;
				// Linear fog reads its start and end from fogDistances x and y; both exponential
				// modes read only the density.
				if (IsFogLinear())
				{
					RenderSettings.fogStartDistance = fogDistances.x;
					RenderSettings.fogEndDistance = fogDistances.y;
				}
				else if (IsFogExponential())
				{
					RenderSettings.fogDensity = fogDensity;
				}
			}

			private bool IsFogLinear()
			{
				return fogMode == FogMode.Linear;
			}

			/// <summary>
			/// ExponentialSquared shares the exponential branch because both modes are driven by
			/// density alone.
			/// </summary>
			private bool IsFogExponential()
			{
				return fogMode == FogMode.Exponential || fogMode == FogMode.ExponentialSquared;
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
			/// <summary>
			/// Assigned to RenderSettings.sun, the light used as the sun source.
			/// </summary>
			public Light sunSourceLight;
		}
	}
}
