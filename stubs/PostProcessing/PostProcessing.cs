// Stand-in for Post Processing v2 (UnityEngine.Rendering.PostProcessing): volumes, profiles, the camera's layer and effect settings as plain state.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public enum PostProcessEvent { BeforeTransparent = 0, BeforeStack = 1, AfterStack = 2 }

    /// <summary>Registers an effect's settings with the renderer the stack creates for it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PostProcessAttribute : Attribute
    {
        public readonly Type renderer;
        public readonly PostProcessEvent eventType;
        public readonly string menuItem;
        public readonly bool allowInSceneView;

        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
        {
            this.renderer = renderer;
            this.eventType = eventType;
            this.menuItem = menuItem;
            this.allowInSceneView = allowInSceneView;
        }
    }

    [Serializable]
    public class ParameterOverride<T>
    {
        public bool overrideState;
        public T value;

        public void Override(T x)
        {
            overrideState = true;
            value = x;
        }

        public static implicit operator T(ParameterOverride<T> prop) => prop.value;
    }

    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    [Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }
    [Serializable] public sealed class ColorParameter : ParameterOverride<Color> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
        public BoolParameter enabled = new BoolParameter { overrideState = true, value = false };

        public virtual bool IsEnabledAndSupported(PostProcessRenderContext context) => enabled.value;
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            if (HasSettings<T>()) throw new InvalidOperationException("Effect already exists in the stack");
            var effect = CreateInstance<T>();
            effect.name = typeof(T).Name;
            effect.enabled.value = true;
            settings.Add(effect);
            return effect;
        }

        public bool HasSettings<T>() where T : PostProcessEffectSettings => GetSetting<T>() != null;

        public T GetSetting<T>() where T : PostProcessEffectSettings
        {
            foreach (PostProcessEffectSettings effect in settings)
                if (effect is T t) return t;
            return null;
        }

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = GetSetting<T>();
            return outSetting != null;
        }
    }

    /// <summary>
    /// This stub's volume only holds values: it registers with no manager and is blended into no
    /// camera, unlike the package, whose volumes register themselves when enabled.
    /// </summary>
    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
        public bool isGlobal;
        public float blendDistance;
        public float weight = 1f;
        public float priority;
        private PostProcessProfile m_InternalProfile;

        /// <summary>The volume's own copy of the shared profile, made on first use, as the stack does.</summary>
        public PostProcessProfile profile
        {
            get
            {
                if (m_InternalProfile == null)
                {
                    m_InternalProfile = ScriptableObject.CreateInstance<PostProcessProfile>();
                    if (sharedProfile != null)
                        foreach (PostProcessEffectSettings item in sharedProfile.settings)
                            m_InternalProfile.settings.Add(Instantiate(item));
                }
                return m_InternalProfile;
            }
            set => m_InternalProfile = value;
        }
    }

    public sealed class PostProcessResources : ScriptableObject { }

    /// <summary>The camera's part: which volumes it blends (volumeLayer) and from where (volumeTrigger).</summary>
    public sealed class PostProcessLayer : MonoBehaviour
    {
        public Transform volumeTrigger;
        public LayerMask volumeLayer;
        [SerializeField] private PostProcessResources m_Resources;

        /// <summary>
        /// Only the resources are kept here; the package's Init also creates the layer's built-in
        /// effects, such as anti-aliasing.
        /// </summary>
        public void Init(PostProcessResources resources)
        {
            if (resources != null) m_Resources = resources;
        }
    }

    public sealed class PostProcessRenderContext
    {
        public Camera camera { get; set; }
        public CommandBuffer command { get; set; }
        public RenderTargetIdentifier source { get; set; }
        public RenderTargetIdentifier destination { get; set; }
        public PropertySheetFactory propertySheets { get; internal set; } = new PropertySheetFactory();
    }

    public abstract class PostProcessEffectRenderer<T> where T : PostProcessEffectSettings
    {
        public T settings { get; internal set; }

        public abstract void Render(PostProcessRenderContext context);
    }

    public sealed class PropertySheet
    {
        internal PropertySheet(Material material) { this.material = material; }

        public MaterialPropertyBlock properties { get; } = new MaterialPropertyBlock();
        public Material material { get; }
    }

    public sealed class PropertySheetFactory
    {
        private readonly Dictionary<string, PropertySheet> m_Sheets = new Dictionary<string, PropertySheet>();

        public PropertySheet Get(Shader shader)
        {
            // Sheets are keyed by shader name here, so two shaders with one name share a sheet;
            // the package keys them by the Shader itself.
            if (!m_Sheets.TryGetValue(shader.name, out PropertySheet sheet))
                m_Sheets[shader.name] = sheet = new PropertySheet(new Material(shader));
            return sheet;
        }
    }

    public static class RuntimeUtilities
    {
        /// <summary>
        /// The blit is only recorded in the command buffer's m_Blits list; the package draws a
        /// fullscreen triangle with the sheet's material.
        /// </summary>
        public static void BlitFullscreenTriangle(this CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass, bool clear = false) =>
            cmd.m_Blits.Add((source, destination, propertySheet.material, propertySheet.properties, pass));
    }
}
