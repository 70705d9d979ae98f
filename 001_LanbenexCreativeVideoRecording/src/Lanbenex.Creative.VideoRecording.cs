using Il2CppDummyDll;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Lanbenex.Creative.VideoRecording
{
/// <summary>
/// Subclass of ComponentBase. OnInitialize and LateUpdate are overrides, so the base type decides
/// when each one runs.
/// </summary>
[Token(Token = "0x200000A")]
public class PostProcessingComponent : ComponentBase
{
	// Fields
	[Token(Token = "0x400001B")]
	[FieldOffset(Offset = "0x10")]
	private PostProcessVolume _postProcessVolume; // 0x10

	/// <summary>
	/// Both the volume and the layer are needed. A PostProcessLayer only blends volumes whose
	/// GameObject layer is in its volume mask.
	/// </summary>
	[Token(Token = "0x400001C")]
	[FieldOffset(Offset = "0x14")]
	private PostProcessLayer _postProcessLayer; // 0x14

	/// <summary>
	/// Unity layer indices run from 0 to 31. Any value stored here has to stay in that range to be
	/// usable as a layer or a bit in a layer mask.
	/// </summary>
	[Token(Token = "0x400001D")]
	[FieldOffset(Offset = "0x18")]
	private int _postProcessLayerIndex; // 0x18

	// Methods

	[Token(Token = "0x600003B")]
	[Address(RVA = "0x1616608", Offset = "0x1616608", VA = "0x1616608", Slot = "4")]
	protected override void OnInitialize()
	{
		if (!settings.enablePostProcessing)
		{
			return;
		}
		PrepareEnvironment();
		LateUpdate();
	}

	[Token(Token = "0x600003C")]
	[Address(RVA = "0x16166C0", Offset = "0x16166C0", VA = "0x16166C0")]
	private void PrepareEnvironment()
	{
		_postProcessLayerIndex = FindEmptyLayerIndex();
		_postProcessVolume = Object.Instantiate(settings.postProcessingSettings.postProcessVolumePrefab, owner.transform);
		_postProcessVolume.gameObject.layer = _postProcessLayerIndex;
		Camera camera = Camera.main;
		_postProcessLayer = camera.gameObject.AddComponent<PostProcessLayer>();
		_postProcessLayer.Init(settings.postProcessingSettings.postProcessResources);
		_postProcessLayer.volumeTrigger = camera.transform;
		_postProcessLayer.volumeLayer = 1 << _postProcessLayerIndex;
	}

	/// <summary>
	/// An int is returned so the caller can use it directly as a GameObject layer or shift it into
	/// a mask. For example, index 8 gives the mask 1 &lt;&lt; 8 = 256.
	/// </summary>
	[Token(Token = "0x600003D")]
	[Address(RVA = "0x1616678", Offset = "0x1616678", VA = "0x1616678")]
	private int FindEmptyLayerIndex()
	{
		int result = 0;
		for (int i = 8; i < 32; i++)
		{
			if (string.IsNullOrEmpty(LayerMask.LayerToName(i)))
			{
				return i;
			}
		}
		return result;
	}

	[Token(Token = "0x600003E")]
	[Address(RVA = "0x1616988", Offset = "0x1616988", VA = "0x1616988")]
	private void InitializeColorGrading()
	{
		ColorGrading colorGrading = GetEffect<ColorGrading>(settings.enableColorGrading);
		if (!settings.enableColorGrading)
		{
			return;
		}
		colorGrading.colorFilter.Override(settings.colorGradingColorFilter);
		colorGrading.hueShift.Override(settings.colorGradingHueShift);
		colorGrading.saturation.Override(settings.colorGradingSaturation);
		colorGrading.brightness.Override(settings.colorGradingBrightness);
		colorGrading.contrast.Override(settings.colorGradingContrast);
	}

	[Token(Token = "0x600003F")]
	[Address(RVA = "0x1616B58", Offset = "0x1616B58", VA = "0x1616B58")]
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

	[Token(Token = "0x6000040")]
	[Address(RVA = "0x1616D0C", Offset = "0x1616D0C", VA = "0x1616D0C")]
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

	[Token(Token = "0x6000041")]
	[Address(RVA = "0x1616E90", Offset = "0x1616E90", VA = "0x1616E90")]
	private void InitializeMotionBlur()
	{
		MotionBlur motionBlur = GetEffect<MotionBlur>(settings.enableMotionBlur);
		if (!settings.enableMotionBlur)
		{
			return;
		}
		motionBlur.shutterAngle.Override(settings.motionBlurShutterAngle);
	}

	[Token(Token = "0x6000042")]
	[Address(RVA = "0x1616FAC", Offset = "0x1616FAC", VA = "0x1616FAC")]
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

	[Token(Token = "0x6000043")]
	[Address(RVA = "0x1617168", Offset = "0x1617168", VA = "0x1617168")]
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

	/// <summary>
	/// Public override called through the base type, not by Unity's message lookup. It only runs
	/// when the owner forwards the call.
	/// </summary>
	[Token(Token = "0x6000044")]
	[Address(RVA = "0x16172E8", Offset = "0x16172E8", VA = "0x16172E8", Slot = "6")]
	public override void LateUpdate()
	{
		if (_postProcessVolume == null)
		{
			return;
		}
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
		effect.enabled.Override(enabled);
		return effect;
	}

	[Token(Token = "0x6000045")]
	[Address(RVA = "0x16154F0", Offset = "0x16154F0", VA = "0x16154F0")]
	public PostProcessingComponent()
	{
	}
}

/// <summary>
/// The settings class and the renderer below are tied together by the generic argument of
/// PostProcessEffectRenderer. Renaming or splitting one requires updating the other.
/// </summary>
[Token(Token = "0x200000B")]
[System.Serializable]
[Attribute(Name = "PostProcessAttribute", RVA = "0x4BAAF0", Offset = "0x4BAAF0")]
[PostProcess(typeof(SobelOutlineRenderer), PostProcessEvent.AfterStack, "Custom/SobelOutline")]
public sealed class SobelOutline : PostProcessEffectSettings
{
	// Fields
	[Token(Token = "0x400001E")]
	[Attribute(Name = "RangeAttribute", RVA = "0x4BACD0", Offset = "0x4BACD0")]
	[Attribute(Name = "TooltipAttribute", RVA = "0x4BACD0", Offset = "0x4BACD0")]
	[FieldOffset(Offset = "0x18")]
	public FloatParameter sobelResolution; // 0x18

	/// <summary>
	/// Post Processing parameters only take effect on a volume when their override flag is set.
	/// Assigning a value alone leaves the profile's blended result unchanged.
	/// </summary>
	[Token(Token = "0x400001F")]
	[Attribute(Name = "TooltipAttribute", RVA = "0x4BAD24", Offset = "0x4BAD24")]
	[FieldOffset(Offset = "0x1C")]
	public ColorParameter outlineColor; // 0x1C

	// Methods

	[Token(Token = "0x6000046")]
	[Address(RVA = "0x16173E0", Offset = "0x16173E0", VA = "0x16173E0", Slot = "4")]
	public override bool IsEnabledAndSupported(PostProcessRenderContext context)
	{
		bool result = enabled.value;
		return result;
	}
}

/// <summary>
/// The stack creates this renderer for the SobelOutline settings type. Render runs only for frames
/// where the settings report as enabled and supported.
/// </summary>
[Token(Token = "0x200000C")]
public sealed class SobelOutlineRenderer : PostProcessEffectRenderer<SobelOutline>
{
	// Methods

	[Token(Token = "0x6000048")]
	[Address(RVA = "0x161751C", Offset = "0x161751C", VA = "0x161751C", Slot = "8")]
	public override void Render(PostProcessRenderContext context)
	{
		PropertySheet sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/SobelOutline"));
		sheet.properties.SetFloat("_Resolution", settings.sobelResolution);
		sheet.properties.SetColor("_OutlineColor", settings.outlineColor);
		context.command.BlitFullscreenTriangle(context.source, context.destination, sheet, 0);
	}
}

[Token(Token = "0x200000D")]
public partial class TagLineComponent : ComponentBase
{
	// Fields
	[Token(Token = "0x4000020")]
	[FieldOffset(Offset = "0x10")]
	private TagLineWidget _tagLineWidget; // 0x10

	// Methods

	[Token(Token = "0x600004A")]
	[Address(RVA = "0x1618054", Offset = "0x1618054", VA = "0x1618054", Slot = "4")]
	protected override void OnInitialize()
	{
		if (!settings.enableTagLine)
		{
			return;
		}
		_tagLineWidget = Object.Instantiate(settings.tagLineSettings.tagLineWidgetPrefab, owner.transform);
		_tagLineWidget.SetTagLineText(settings.tagLineText);
		TMP_FontAsset fontAsset = GetFontAsset(settings.tagLineFont);
		if (fontAsset != null)
		{
			_tagLineWidget.SetTagLineFont(fontAsset);
		}
		_tagLineWidget.SetTagLineTextColor(settings.tagLineTextColor);
		_tagLineWidget.SetBackgroundColor(settings.tagLineBackgroundColor);
	}

	/// <summary>
	/// Maps the nested TagLineFont value to a TMP font asset. Callers must handle a null result
	/// before passing it to SetTagLineFont.
	/// </summary>
	[Token(Token = "0x600004B")]
	[Address(RVA = "0x16182DC", Offset = "0x16182DC", VA = "0x16182DC")]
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
		return null;
	}

	[Token(Token = "0x600004C")]
	[Address(RVA = "0x16154E0", Offset = "0x16154E0", VA = "0x16154E0")]
	public TagLineComponent()
	{
	}
}

/// <summary>
/// MonoBehaviour holding serialized references to the tagline's UI parts. Both fields must be
/// assigned on the prefab or in the scene before the setters below are used.
/// </summary>
[Token(Token = "0x200000E")]
public class TagLineWidget : MonoBehaviour
{
	// Fields
	[Token(Token = "0x4000021")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x4BAD58", Offset = "0x4BAD58")]
	[FieldOffset(Offset = "0xC")]
	public Image backgroundImage; // 0xC

	[Token(Token = "0x4000022")]
	[FieldOffset(Offset = "0x10")]
	public TextMeshProUGUI tagLineText; // 0x10

	// Methods

	[Token(Token = "0x600004D")]
	[Address(RVA = "0x16184A4", Offset = "0x16184A4", VA = "0x16184A4")]
	private void Awake()
	{
	}

	/// <summary>
	/// TextMeshPro rebuilds its mesh when the text changes, so calling this every frame with the
	/// same string still costs work.
	/// </summary>
	[Token(Token = "0x600004E")]
	[Address(RVA = "0x161837C", Offset = "0x161837C", VA = "0x161837C")]
	public void SetTagLineText(string text)
	{
		tagLineText.SetText(text);
	}

	[Token(Token = "0x600004F")]
	[Address(RVA = "0x16183B4", Offset = "0x16183B4", VA = "0x16183B4")]
	public void SetTagLineFont(TMP_FontAsset fontAsset)
	{
		tagLineText.font = fontAsset;
	}

	/// <summary>
	/// The text colour and the background colour are set separately. A tagline stays readable only
	/// if the two contrast.
	/// </summary>
	[Token(Token = "0x6000050")]
	[Address(RVA = "0x16183E4", Offset = "0x16183E4", VA = "0x16183E4")]
	public void SetTagLineTextColor(Color color)
	{
		tagLineText.color = color;
	}

	[Token(Token = "0x6000051")]
	[Address(RVA = "0x1618440", Offset = "0x1618440", VA = "0x1618440")]
	public void SetBackgroundColor(Color color)
	{
		backgroundImage.color = color;
	}
}

/// <summary>
/// Takes no fields of its own, so everything it acts on comes from the shared settings or the
/// scene.
/// </summary>
[Token(Token = "0x200000F")]
public class UtilitiesComponent : ComponentBase
{
	// Methods

	[Token(Token = "0x6000053")]
	[Address(RVA = "0x16184B0", Offset = "0x16184B0", VA = "0x16184B0", Slot = "4")]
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
	[Token(Token = "0x6000054")]
	[Address(RVA = "0x16184E8", Offset = "0x16184E8", VA = "0x16184E8")]
	private void HideGameUI()
	{
		foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
		{
			if (canvas.GetComponentInParent<CreativeVideoRecording>() == null)
			{
				canvas.enabled = false;
			}
		}
	}

	[Token(Token = "0x6000055")]
	[Address(RVA = "0x1615518", Offset = "0x1615518", VA = "0x1615518")]
	public UtilitiesComponent()
	{
	}
}

/// <summary>
/// Entry point MonoBehaviour. Unity calls Awake before Start on the same object, and Update before
/// LateUpdate in each frame. Work that other components rely on belongs in the earlier step.
/// </summary>
[Token(Token = "0x2000010")]
public class CreativeVideoRecording : MonoBehaviour
{
	// Fields
	[Token(Token = "0x4000023")]
	[FieldOffset(Offset = "0x0")]
	public static readonly string SettingsFileName; // 0x0

	/// <summary>
	/// Static state is shared by every instance. A second CreativeVideoRecording in the scene sees,
	/// and can overwrite, the same reference.
	/// </summary>
	[Token(Token = "0x4000024")]
	[FieldOffset(Offset = "0x4")]
	private static CreativeVideoRecording _instance; // 0x4

	/// <summary>
	/// Static cache for the settings asset, read through the Settings property. It persists across
	/// scene loads until the domain reloads.
	/// </summary>
	[Token(Token = "0x4000025")]
	[FieldOffset(Offset = "0x8")]
	private static VideoRecordingSettings _videoRecordingSettings; // 0x8

	[Token(Token = "0x4000026")]
	[FieldOffset(Offset = "0xC")]
	public Texture2D gameIcon; // 0xC

	/// <summary>
	/// Holds the components as their base type so Update and LateUpdate can be dispatched in one
	/// loop. Array order is the order each one runs.
	/// </summary>
	[Token(Token = "0x4000027")]
	[FieldOffset(Offset = "0x10")]
	private ComponentBase[] _allComponents; // 0x10

	// Properties
	[Token(Token = "0x17000007")]
	public static VideoRecordingSettings Settings
	{
		[Token(Token = "0x6000056")]
		[Address(RVA = "0x1614D40", Offset = "0x1614D40", VA = "0x1614D40")]
		get
		{
			if (_videoRecordingSettings == null)
			{
				_videoRecordingSettings = Resources.Load<VideoRecordingSettings>(SettingsFileName);
			}
			return _videoRecordingSettings;
		}
	}

	// Methods

	[Token(Token = "0x6000057")]
	[Address(RVA = "0x1614EB8", Offset = "0x1614EB8", VA = "0x1614EB8")]
	private void Awake()
	{
		_instance = this;
		_allComponents = new ComponentBase[]
		{
			new TagLineComponent(),
			new PostProcessingComponent(),
			new UtilitiesComponent()
		};
	}

	/// <summary>
	/// Runs once, after every Awake in the scene has finished. Lookups of other objects are more
	/// reliable here than in Awake.
	/// </summary>
	[Token(Token = "0x6000058")]
	[Address(RVA = "0x1615520", Offset = "0x1615520", VA = "0x1615520")]
	private void Start()
	{
		VideoRecordingSettings settings = Settings;
		foreach (ComponentBase component in _allComponents)
		{
			component.Initialize(this, settings);
		}
	}

	[Token(Token = "0x6000059")]
	[Address(RVA = "0x1615610", Offset = "0x1615610", VA = "0x1615610")]
	private void Update()
	{
		foreach (ComponentBase component in _allComponents)
		{
			component.Update();
		}
	}

	[Token(Token = "0x600005A")]
	[Address(RVA = "0x1615684", Offset = "0x1615684", VA = "0x1615684")]
	private void LateUpdate()
	{
		foreach (ComponentBase component in _allComponents)
		{
			component.LateUpdate();
		}
	}

	/// <summary>
	/// A static constructor runs once before first use of the type. This is where the static
	/// readonly SettingsFileName can be assigned.
	/// </summary>
	[Token(Token = "0x600005C")]
	[Address(RVA = "0x1615700", Offset = "0x1615700", VA = "0x1615700")]
	static CreativeVideoRecording()
	{
		SettingsFileName = "VideoRecordingSettings";
	}
}

/// <summary>
/// A ScriptableObject asset. The Unity serializer writes the fields in declaration order, and each
/// HeaderAttribute starts a new group in the inspector.
/// </summary>
[Token(Token = "0x2000011")]
[Attribute(Name = "CreateAssetMenuAttribute", RVA = "0x4BAB90", Offset = "0x4BAB90")]
public class VideoRecordingSettings : ScriptableObject, ISerializationCallbackReceiver
{
	// Fields
	[Token(Token = "0x4000028")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x4BAD8C", Offset = "0x4BAD8C")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BAD8C", Offset = "0x4BAD8C")]
	[FieldOffset(Offset = "0xC")]
	public bool enableTagLine; // 0xC

	/// <summary>
	/// Unity serializes a string field as an empty string rather than null. Code reading it should
	/// still treat empty as "no text".
	/// </summary>
	[Token(Token = "0x4000029")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BAE14", Offset = "0x4BAE14")]
	[FieldOffset(Offset = "0x10")]
	public string tagLineText; // 0x10

	[Token(Token = "0x400002A")]
	[FieldOffset(Offset = "0x14")]
	public TagLineComponent.TagLineFont tagLineFont; // 0x14

	[Token(Token = "0x400002B")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BAED4", Offset = "0x4BAED4")]
	[FieldOffset(Offset = "0x18")]
	public Color tagLineTextColor; // 0x18

	[Token(Token = "0x400002C")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BAF34", Offset = "0x4BAF34")]
	[FieldOffset(Offset = "0x28")]
	public Color tagLineBackgroundColor; // 0x28

	[Token(Token = "0x400002D")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x4BAF94", Offset = "0x4BAF94")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BAF94", Offset = "0x4BAF94")]
	[FieldOffset(Offset = "0x38")]
	public bool enablePointerVisual; // 0x38

	/// <summary>
	/// Stored as an int, so only whole sizes can be set. Zero or negative values need handling by
	/// whatever uses this.
	/// </summary>
	[Token(Token = "0x4000030")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB0DC", Offset = "0x4BB0DC")]
	[FieldOffset(Offset = "0x44")]
	public int pointerVisualSize; // 0x44

	[Token(Token = "0x4000032")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x4BB19C", Offset = "0x4BB19C")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB19C", Offset = "0x4BB19C")]
	[FieldOffset(Offset = "0x4C")]
	public bool enablePostProcessing; // 0x4C

	/// <summary>
	/// Acts as the master switch. The per-effect flags that follow only matter when this one is on.
	/// </summary>
	[Token(Token = "0x4000033")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB224", Offset = "0x4BB224")]
	[FieldOffset(Offset = "0x4D")]
	public bool enableColorGrading; // 0x4D

	[Token(Token = "0x4000034")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB284", Offset = "0x4BB284")]
	[FieldOffset(Offset = "0x50")]
	public Color colorGradingColorFilter; // 0x50

	/// <summary>
	/// Colour grading parameters are stored as ints here. The Post Processing Stack takes floats,
	/// so each one is converted when it is applied.
	/// </summary>
	[Token(Token = "0x4000035")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB2E4", Offset = "0x4BB2E4")]
	[FieldOffset(Offset = "0x60")]
	public int colorGradingHueShift; // 0x60

	[Token(Token = "0x4000036")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB344", Offset = "0x4BB344")]
	[FieldOffset(Offset = "0x64")]
	public int colorGradingSaturation; // 0x64

	[Token(Token = "0x4000037")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB3A4", Offset = "0x4BB3A4")]
	[FieldOffset(Offset = "0x68")]
	public int colorGradingBrightness; // 0x68

	[Token(Token = "0x4000038")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB404", Offset = "0x4BB404")]
	[FieldOffset(Offset = "0x6C")]
	public int colorGradingContrast; // 0x6C

	[Token(Token = "0x4000039")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB464", Offset = "0x4BB464")]
	[FieldOffset(Offset = "0x70")]
	public bool enableAmbientOcclusion; // 0x70

	[Token(Token = "0x400003A")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB4C4", Offset = "0x4BB4C4")]
	[FieldOffset(Offset = "0x74")]
	public float ambientOcclusionIntensity; // 0x74

	[Token(Token = "0x400003B")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB524", Offset = "0x4BB524")]
	[FieldOffset(Offset = "0x78")]
	public float ambientOcclusionRadius; // 0x78

	[Token(Token = "0x400003C")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB584", Offset = "0x4BB584")]
	[FieldOffset(Offset = "0x7C")]
	public Color ambientOcclusionColor; // 0x7C

	[Token(Token = "0x400003D")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB5E4", Offset = "0x4BB5E4")]
	[FieldOffset(Offset = "0x8C")]
	public bool enableDepthOfField; // 0x8C

	[Token(Token = "0x400003E")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB644", Offset = "0x4BB644")]
	[FieldOffset(Offset = "0x90")]
	public float depthOfFieldFocusDistance; // 0x90

	[Token(Token = "0x400003F")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB6A4", Offset = "0x4BB6A4")]
	[FieldOffset(Offset = "0x94")]
	public float depthOfFieldAperture; // 0x94

	[Token(Token = "0x4000040")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB704", Offset = "0x4BB704")]
	[FieldOffset(Offset = "0x98")]
	public float depthOfFieldFocalLength; // 0x98

	[Token(Token = "0x4000041")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB764", Offset = "0x4BB764")]
	[FieldOffset(Offset = "0x9C")]
	public bool enableMotionBlur; // 0x9C

	/// <summary>
	/// A shutter angle is measured in degrees. Motion Blur in the stack accepts 0 to 360, so values
	/// outside that range are clamped by the effect.
	/// </summary>
	[Token(Token = "0x4000042")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB7C4", Offset = "0x4BB7C4")]
	[FieldOffset(Offset = "0xA0")]
	public int motionBlurShutterAngle; // 0xA0

	[Token(Token = "0x4000043")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB824", Offset = "0x4BB824")]
	[FieldOffset(Offset = "0xA4")]
	public bool enableVignette; // 0xA4

	[Token(Token = "0x4000044")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB884", Offset = "0x4BB884")]
	[FieldOffset(Offset = "0xA8")]
	public Color vignetteColor; // 0xA8

	[Token(Token = "0x4000045")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB8E4", Offset = "0x4BB8E4")]
	[FieldOffset(Offset = "0xB8")]
	public float vignetteIntensity; // 0xB8

	[Token(Token = "0x4000046")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB944", Offset = "0x4BB944")]
	[FieldOffset(Offset = "0xBC")]
	public float vignetteSmoothness; // 0xBC

	[Token(Token = "0x4000047")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BB9A4", Offset = "0x4BB9A4")]
	[FieldOffset(Offset = "0xC0")]
	public bool enableSobelOutline; // 0xC0

	/// <summary>
	/// Copied into SobelOutline.sobelResolution, which carries a RangeAttribute. The inspector
	/// limits that parameter, but assigning it from code is not clamped.
	/// </summary>
	[Token(Token = "0x4000048")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBA04", Offset = "0x4BBA04")]
	[FieldOffset(Offset = "0xC4")]
	public float sobelOutlineResolution; // 0xC4

	[Token(Token = "0x4000049")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBA64", Offset = "0x4BBA64")]
	[FieldOffset(Offset = "0xC8")]
	public Color sobelOutlineColor; // 0xC8

	[Token(Token = "0x400004A")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x4BBAC4", Offset = "0x4BBAC4")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBAC4", Offset = "0x4BBAC4")]
	[FieldOffset(Offset = "0xD8")]
	public bool enableEndCard; // 0xD8

	[Token(Token = "0x400004B")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBB4C", Offset = "0x4BBB4C")]
	[FieldOffset(Offset = "0xDC")]
	public float endCardShowTime; // 0xDC

	[Token(Token = "0x400004C")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBBAC", Offset = "0x4BBBAC")]
	[FieldOffset(Offset = "0xE0")]
	public Color endCardBackgroundColor; // 0xE0

	[Token(Token = "0x400004D")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBC0C", Offset = "0x4BBC0C")]
	[FieldOffset(Offset = "0xF0")]
	public float endCardBackgroundBlur; // 0xF0

	[Token(Token = "0x400004E")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBC6C", Offset = "0x4BBC6C")]
	[FieldOffset(Offset = "0xF4")]
	public Color endCardPlayButtonColor; // 0xF4

	[Token(Token = "0x400004F")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBCCC", Offset = "0x4BBCCC")]
	[FieldOffset(Offset = "0x104")]
	public string endCardPlayButtonText; // 0x104

	[Token(Token = "0x4000050")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x4BBD2C", Offset = "0x4BBD2C")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBD2C", Offset = "0x4BBD2C")]
	[FieldOffset(Offset = "0x108")]
	public bool enableAudioPlayer; // 0x108

	[Token(Token = "0x4000051")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBDB4", Offset = "0x4BBDB4")]
	[FieldOffset(Offset = "0x10C")]
	public string audioPlayerData; // 0x10C

	[Token(Token = "0x4000053")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBE74", Offset = "0x4BBE74")]
	[FieldOffset(Offset = "0x114")]
	public float audioPlayerMusicPrewarm; // 0x114

	[Token(Token = "0x4000054")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBED4", Offset = "0x4BBED4")]
	[FieldOffset(Offset = "0x118")]
	public bool audioPlayerMute3DGameAudio; // 0x118

	[Token(Token = "0x4000055")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x4BBF34", Offset = "0x4BBF34")]
	[Attribute(Name = "LunaPlaygroundFieldAttribute", RVA = "0x4BBF34", Offset = "0x4BBF34")]
	[FieldOffset(Offset = "0x119")]
	public bool hideGameUI; // 0x119

	/// <summary>
	/// These references point to separate settings objects. If one is null when deserialized, any
	/// code that reads through it fails.
	/// </summary>
	[Token(Token = "0x4000056")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x4BBFBC", Offset = "0x4BBFBC")]
	[FieldOffset(Offset = "0x11C")]
	public TagLineSettings tagLineSettings; // 0x11C

	[Token(Token = "0x4000057")]
	[FieldOffset(Offset = "0x120")]
	public PointerVisualSettings pointerVisualSettings; // 0x120

	[Token(Token = "0x4000058")]
	[FieldOffset(Offset = "0x124")]
	public PostProcessingSettings postProcessingSettings; // 0x124

	[Token(Token = "0x4000059")]
	[FieldOffset(Offset = "0x128")]
	public AudioPlayerSettings audioPlayerSettings; // 0x128

	[Token(Token = "0x400005A")]
	[FieldOffset(Offset = "0x12C")]
	public EndCardSettings endCardSettings; // 0x12C

	// Methods

	[Token(Token = "0x600005D")]
	[Address(RVA = "0x1618700", Offset = "0x1618700", VA = "0x1618700", Slot = "5")]
	public void OnAfterDeserialize()
	{
	}

	/// <summary>
	/// Called before Unity writes the asset, including repeatedly while the inspector is open. Work
	/// done here should be cheap and side-effect free.
	/// </summary>
	[Token(Token = "0x600005E")]
	[Address(RVA = "0x1618704", Offset = "0x1618704", VA = "0x1618704", Slot = "4")]
	public void OnBeforeSerialize()
	{
	}
}
}
