// Stand-in for UnityEvent's count of listeners set in the Inspector: none exist without the editor.
namespace UnityEngine.Events
{
    public partial class UnityEvent
    {
        public int GetPersistentEventCount() => 0;
    }
}
