/*
 * Adds recording overlays to a Unity scene. A MonoBehaviour builds a fixed set of components and
 * forwards Start, Update and LateUpdate to them, handing each the settings asset, which is loaded
 * from Resources on first access and then cached. The tag line component spawns a widget prefab
 * under the recording object and applies text, font and colours. The post-processing component
 * picks an unnamed layer, spawns a volume on it, and points a PostProcessLayer on the main camera
 * at that layer. Every late update it then rewrites the effect values onto the volume's profile,
 * including a custom Sobel outline drawn after the stack.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Lanbenex.Creative.VideoRecording
{
public class PostProcessingComponent : ComponentBase
{
	// Fields
	private PostProcessVolume _postProcessVolume;

	private PostProcessLayer _postProcessLayer;

	private int _postProcessLayerIndex;

	// Methods

	protected override void OnInitialize()
	{
		// With post-processing off no volume is created, so _postProcessVolume stays null and
		// every later LateUpdate returns at once.
		if (!settings.enablePostProcessing)
		{
			return;
		}
		PrepareEnvironment();
		// Applies the effect values right away, using the same code that reapplies them each
		// frame.
		LateUpdate();
	}

	private void PrepareEnvironment()
	{
		// If layers 8 to 31 all have names this yields 0, so the volume sits on layer 0 and the
		// camera's mask becomes 1.
		_postProcessLayerIndex = FindEmptyLayerIndex();
		_postProcessVolume = Object.Instantiate(settings.postProcessingSettings.postProcessVolumePrefab, owner.transform);
		_postProcessVolume.gameObject.layer = _postProcessLayerIndex;
		Camera camera = Camera.main;
		// Camera.main needs a camera tagged MainCamera; without one it is null and this line
		// throws.
		_postProcessLayer = camera.gameObject.AddComponent<PostProcessLayer>();
		_postProcessLayer.Init(settings.postProcessingSettings.postProcessResources);
		_postProcessLayer.volumeTrigger = camera.transform;
		// A mask with a single bit set, for example layer 9 gives 512, so the camera blends only
		// volumes on the chosen layer.
		_postProcessLayer.volumeLayer = 1 << _postProcessLayerIndex;
	}

	private int FindEmptyLayerIndex()
	{
		// Starts at 8, skipping the indices Unity keeps for built-in layers.
		for (int i = 8; i < 32; i++)
		{
			// LayerToName returns an empty string for a layer with no name, and such a layer is
			// taken as free.
			if (string.IsNullOrEmpty(LayerMask.LayerToName(i)))
			{
				return i;
			}
		}
		return 0;
	}

	private void InitializeColorGrading()
	{
		// GetEffect runs before the enabled check, so a disabled effect is still added to the
		// profile with its enabled flag overridden to false. This switches off any copy of the
		// effect already present in the prefab's profile. The other Initialize methods follow the
		// same pattern.
		ColorGrading colorGrading = GetEffect<ColorGrading>(settings.enableColorGrading);
		if (!settings.enableColorGrading)
		{
			return;
		}
		colorGrading.colorFilter.Override(settings.colorGradingColorFilter);
		colorGrading.hueShift.Override(settings.colorGradingHueShift);
		// The int settings convert implicitly to the float values the parameters take.
		colorGrading.saturation.Override(settings.colorGradingSaturation);
		colorGrading.brightness.Override(settings.colorGradingBrightness);
		colorGrading.contrast.Override(settings.colorGradingContrast);
	}

	private void InitializeAmbientOcclusion()
	{
		AmbientOcclusion ambientOcclusion = GetEffect<AmbientOcclusion>(settings.enableAmbientOcclusion);
		if (!settings.enableAmbientOcclusion)
		{
			return;
		}
		ambientOcclusion.intensity.Override(settings.ambientOcclusionIntensity);
		ambientOcclusion.radius.Override(settings.ambientOcclusionRadius);
		ambientOcclusion.color.Override(settings.ambientOcclusionColor);
	}

	private void InitializeDepthOfField()
	{
		DepthOfField depthOfField = GetEffect<DepthOfField>(settings.enableDepthOfField);
		if (!settings.enableDepthOfField)
		{
			return;
		}
		depthOfField.focusDistance.Override(settings.depthOfFieldFocusDistance);
		depthOfField.aperture.Override(settings.depthOfFieldAperture);
		depthOfField.focalLength.Override(settings.depthOfFieldFocalLength);
	}

	private void InitializeMotionBlur()
	{
		MotionBlur motionBlur = GetEffect<MotionBlur>(settings.enableMotionBlur);
		if (!settings.enableMotionBlur)
		{
			return;
		}
		motionBlur.shutterAngle.Override(settings.motionBlurShutterAngle);
	}

	private void InitializeVignette()
	{
		Vignette vignette = GetEffect<Vignette>(settings.enableVignette);
		if (!settings.enableVignette)
		{
			return;
		}
		vignette.color.Override(settings.vignetteColor);
		vignette.intensity.Override(settings.vignetteIntensity);
		vignette.smoothness.Override(settings.vignetteSmoothness);
	}

	private void InitializeSobelOutline()
	{
		SobelOutline sobelOutline = GetEffect<SobelOutline>(settings.enableSobelOutline);
		if (!settings.enableSobelOutline)
		{
			return;
		}
		sobelOutline.sobelResolution.Override(settings.sobelOutlineResolution);
		sobelOutline.outlineColor.Override(settings.sobelOutlineColor);
	}

	public override void LateUpdate()
	{
		if (_postProcessVolume == null)
		{
			return;
		}
		// Runs every frame, so values changed on the settings asset at runtime show on the next
		// frame. GetEffect reuses effects already on the profile, so each effect is added once.
		InitializeColorGrading();
		InitializeAmbientOcclusion();
		InitializeDepthOfField();
		InitializeMotionBlur();
		InitializeVignette();
		InitializeSobelOutline();
	}

	/// <summary>
	/// The volume's own profile copy holds the effect; it is added when missing and switched on or off.
	/// </summary>
	private T GetEffect<T>(bool enabled) where T : PostProcessEffectSettings
	{
		PostProcessProfile profile = _postProcessVolume.profile;
		if (!profile.TryGetSettings(out T effect))
		{
			effect = profile.AddSettings<T>();
		}
		// Override sets the value and marks the parameter as overridden, so the volume uses it
		// instead of the default.
		effect.enabled.Override(enabled);
		return effect;
	}

	public PostProcessingComponent()
	{
	}
}

[System.Serializable]
[PostProcess(typeof(SobelOutlineRenderer), PostProcessEvent.AfterStack, "Custom/SobelOutline")]
public sealed class SobelOutline : PostProcessEffectSettings
{
	// Fields
	public FloatParameter sobelResolution;

	public ColorParameter outlineColor;

	// Methods

	public override bool IsEnabledAndSupported(PostProcessRenderContext context)
	{
		// Support is judged by the enabled flag alone, so the renderer runs whenever the effect is
		// switched on.
		return enabled.value;
	}
}

public sealed class SobelOutlineRenderer : PostProcessEffectRenderer<SobelOutline>
{
	// Methods

	public override void Render(PostProcessRenderContext context)
	{
		// The shader is found by name on every render, so it has to be included in the build for
		// Shader.Find to return it.
		PropertySheet sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/SobelOutline"));
		sheet.properties.SetFloat("_Resolution", settings.sobelResolution);
		sheet.properties.SetColor("_OutlineColor", settings.outlineColor);
		// Copies source to destination through pass 0 of the shader, producing the outlined image.
		context.command.BlitFullscreenTriangle(context.source, context.destination, sheet, 0);
	}
}

public partial class TagLineComponent : ComponentBase
{
	// Fields
	private TagLineWidget _tagLineWidget;

	// Methods

	protected override void OnInitialize()
	{
		if (!settings.enableTagLine)
		{
			return;
		}
		// Parenting under the owner puts the widget below the recording object, which is what
		// HideGameUI checks when it decides which canvases to keep.
		_tagLineWidget = Object.Instantiate(settings.tagLineSettings.tagLineWidgetPrefab, owner.transform);
		_tagLineWidget.SetTagLineText(settings.tagLineText);
		TMP_FontAsset fontAsset = GetFontAsset(settings.tagLineFont);
		// A null asset means a font value with no case below, and the prefab's own font is kept.
		if (fontAsset != null)
		{
			_tagLineWidget.SetTagLineFont(fontAsset);
		}
		_tagLineWidget.SetTagLineTextColor(settings.tagLineTextColor);
		_tagLineWidget.SetBackgroundColor(settings.tagLineBackgroundColor);
	}

	private TMP_FontAsset GetFontAsset(TagLineComponent.TagLineFont tagLineFont)
	{
		switch (tagLineFont)
		{
			case TagLineFont.Arial:
				return settings.tagLineSettings.arialFontAsset;
			case TagLineFont.ArialRounded:
				return settings.tagLineSettings.arialRoundedFontAsset;
			case TagLineFont.Calibri:
				return settings.tagLineSettings.calibriFontAsset;
			case TagLineFont.Impact:
				return settings.tagLineSettings.impactFontAsset;
		}
		// Any enum value other than the four handled cases gets no font asset.
		return null;
	}

	public TagLineComponent()
	{
	}
}

public class TagLineWidget : MonoBehaviour
{
	// Fields
	public Image backgroundImage;

	public TextMeshProUGUI tagLineText;

	// Methods

	private void Awake()
	{
	}

	public void SetTagLineText(string text)
	{
		tagLineText.SetText(text);
	}

	public void SetTagLineFont(TMP_FontAsset fontAsset)
	{
		tagLineText.font = fontAsset;
	}

	public void SetTagLineTextColor(Color color)
	{
		tagLineText.color = color;
	}

	public void SetBackgroundColor(Color color)
	{
		backgroundImage.color = color;
	}
}

public class UtilitiesComponent : ComponentBase
{
	// Methods

	protected override void OnInitialize()
	{
		if (settings.hideGameUI)
		{
			HideGameUI();
		}
	}

	/// <summary>
	/// The game's canvases stop drawing; the overlay's own canvases, under the recording object, stay.
	/// </summary>
	private void HideGameUI()
	{
		// FindObjectsOfType returns only active canvases, and this runs once at initialization, so
		// canvases enabled or created later are not hidden.
		foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
		{
			// GetComponentInParent checks the canvas's own object as well as its ancestors.
			if (canvas.GetComponentInParent<CreativeVideoRecording>() == null)
			{
				canvas.enabled = false;
			}
		}
	}

	public UtilitiesComponent()
	{
	}
}

public class CreativeVideoRecording : MonoBehaviour
{
	// Fields
	public static readonly string SettingsFileName;

	private static CreativeVideoRecording _instance;

	/// <summary>
	/// Being static, the loaded asset is shared by every instance and survives until the domain
	/// reloads.
	/// </summary>
	private static VideoRecordingSettings _videoRecordingSettings;

	public Texture2D gameIcon;

	private ComponentBase[] _allComponents;

	// Properties
	public static VideoRecordingSettings Settings
	{
		get
		{
			if (_videoRecordingSettings == null)
			{
				// Resources.Load returns null when no asset with this name sits in a Resources
				// folder, and the null check then retries the load on the next access.
				_videoRecordingSettings = Resources.Load<VideoRecordingSettings>(SettingsFileName);
			}
			return _videoRecordingSettings;
		}
	}

	// Methods

	private void Awake()
	{
		_instance = this;
		// The array order sets the order of every Initialize, Update and LateUpdate pass: tag line
		// first, then post-processing, then utilities. Building the array in Awake means it exists
		// before Start iterates it.
		_allComponents = new ComponentBase[]
		{
			new TagLineComponent(),
			new PostProcessingComponent(),
			new UtilitiesComponent()
		};
	}

	private void Start()
	{
		// Settings is read once, and the same asset object is passed to every component.
		VideoRecordingSettings settings = Settings;
		foreach (ComponentBase component in _allComponents)
		{
			component.Initialize(this, settings);
		}
	}

	private void Update()
	{
		foreach (ComponentBase component in _allComponents)
		{
			component.Update();
		}
	}

	private void LateUpdate()
	{
		foreach (ComponentBase component in _allComponents)
		{
			component.LateUpdate();
		}
	}

	static CreativeVideoRecording()
	{
		// The asset name Settings passes to Resources.Load.
		SettingsFileName = "VideoRecordingSettings";
	}
}

/// <summary>
/// A ScriptableObject asset holding every option the components read; both serialization callbacks
/// are empty.
/// </summary>
public class VideoRecordingSettings : ScriptableObject, ISerializationCallbackReceiver
{
	// Fields
	public bool enableTagLine;

	public string tagLineText;

	public TagLineComponent.TagLineFont tagLineFont;

	public Color tagLineTextColor;

	public Color tagLineBackgroundColor;

	public bool enablePointerVisual;

	public int pointerVisualSize;

	public bool enablePostProcessing;

	public bool enableColorGrading;

	public Color colorGradingColorFilter;

	/// <summary>
	/// Colour grading amounts are stored as ints and become floats when applied to the profile.
	/// </summary>
	public int colorGradingHueShift;

	public int colorGradingSaturation;

	public int colorGradingBrightness;

	public int colorGradingContrast;

	public bool enableAmbientOcclusion;

	public float ambientOcclusionIntensity;

	public float ambientOcclusionRadius;

	public Color ambientOcclusionColor;

	public bool enableDepthOfField;

	public float depthOfFieldFocusDistance;

	public float depthOfFieldAperture;

	public float depthOfFieldFocalLength;

	public bool enableMotionBlur;

	public int motionBlurShutterAngle;

	public bool enableVignette;

	public Color vignetteColor;

	public float vignetteIntensity;

	public float vignetteSmoothness;

	public bool enableSobelOutline;

	public float sobelOutlineResolution;

	public Color sobelOutlineColor;

	public bool enableEndCard;

	public float endCardShowTime;

	public Color endCardBackgroundColor;

	public float endCardBackgroundBlur;

	public Color endCardPlayButtonColor;

	public string endCardPlayButtonText;

	public bool enableAudioPlayer;

	public string audioPlayerData;

	public float audioPlayerMusicPrewarm;

	public bool audioPlayerMute3DGameAudio;

	public bool hideGameUI;

	/// <summary>
	/// Groups of asset references such as prefabs, font assets and post-process resources, kept
	/// apart from the per-video options above.
	/// </summary>
	public TagLineSettings tagLineSettings;

	public PointerVisualSettings pointerVisualSettings;

	public PostProcessingSettings postProcessingSettings;

	public AudioPlayerSettings audioPlayerSettings;

	public EndCardSettings endCardSettings;

	// Methods

	public void OnAfterDeserialize()
	{
	}

	public void OnBeforeSerialize()
	{
	}
}
}
