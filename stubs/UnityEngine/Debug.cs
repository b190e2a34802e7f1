// Stand-in for UnityEngine.Debug: each message is one line of StandIn.Log (and StandIn.Logged).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { StandIn.Write(message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { StandIn.Write("Warning: " + message); }
        public static void LogError(object message) { StandIn.Write("Error: " + message); }
        public static void LogException(Exception exception) { StandIn.Write("Exception: " + exception); }
    }
}
