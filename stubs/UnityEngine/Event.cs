// Stand-in for UnityEngine.Event: the GUI event being handled. Taps reach controls through
// StandIn.TapGui, so using the event changes nothing.
namespace UnityEngine
{
    public sealed class Event
    {
        static readonly Event now = new Event();
        public static Event current { get { return now; } }
        public void Use() { }
    }
}
