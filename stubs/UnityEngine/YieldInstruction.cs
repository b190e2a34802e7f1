// Stand-in for UnityEngine.YieldInstruction and what a coroutine can yield: Coroutine,
// WaitForSeconds (scaled time), WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation.
// The player loop (StandIn) resumes each coroutine when its wait is over.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;       // what the routine yielded last
        internal int waitFrame;     // the frame it yielded in
        internal float waitUntil;   // for WaitForSeconds
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
