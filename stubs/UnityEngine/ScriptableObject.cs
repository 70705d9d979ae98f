// Stand-in for Unity's ScriptableObject: CreateInstance runs Awake and OnEnable.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Created(so);
            return so;
        }

        internal static void Created(ScriptableObject so)
        {
            SerializedFields.FillDefaults(so);
            EngineLoop.Send(so, "Awake", null);
            EngineLoop.Send(so, "OnEnable", null);
        }
    }
}
