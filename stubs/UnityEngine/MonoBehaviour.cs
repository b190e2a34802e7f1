// Stand-in for UnityEngine.MonoBehaviour: the scripts' base. Coroutines and Invoke timers are run
// by the player loop (StandIn); the messages (Awake, Start, Update...) are found by reflection.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Hands a script's coroutines and Invoke timers to the shared lists in StandIn, where the
    /// frame loop runs them; started records whether Start has been called.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            IEnumerator e = StandIn.Call(this, methodName, value, false) as IEnumerator;
            return e == null ? null : StandIn.StartRoutine(this, e, methodName);
        }
        public void StopCoroutine(string methodName) { StandIn.StopRoutines(c => c.owner == this && c.methodName == methodName); }
        public void StopCoroutine(Coroutine routine) { StandIn.StopRoutines(c => c == routine); }

        public void Invoke(string methodName, float time) { StandIn.invokes.Add(new StandIn.Timer { owner = this, name = methodName, at = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { StandIn.invokes.Add(new StandIn.Timer { owner = this, name = methodName, at = Time.time + time, rate = repeatRate }); }
        public void CancelInvoke() { StandIn.invokes.RemoveAll(t => t.owner == this); }
        public void CancelInvoke(string methodName) { StandIn.invokes.RemoveAll(t => t.owner == this && t.name == methodName); }
        public bool IsInvoking(string methodName) { return StandIn.invokes.Exists(t => t.owner == this && t.name == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
