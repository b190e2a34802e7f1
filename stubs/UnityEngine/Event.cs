// Stand-in for UnityEngine.Event: the GUI event being handled. Taps reach controls through
// StandIn.TapGui, so using the event changes nothing. The loop's one OnGUI pass a frame is its layout pass.
namespace UnityEngine
{
    public sealed class Event
    {
        static readonly Event now = new Event();
        public static Event current { get { return now; } }
        public EventType type { get { return EventType.Layout; } }
        public void Use() { }
    }

    public enum EventType { Layout }
}
