// Stands in for UnityEngine.AndroidJavaObject / AndroidJavaClass, the bridge to Java on Android.
// There is no Java here: calls reach nothing, so the billing SDKs behind them never answer (never paid).
// A Java object asked for (GetStatic<AndroidJavaObject>) is another such inert object; other values are default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) {}

		public void Call(string methodName, params object[] args) {}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(fieldName);
			return default(T);
		}

		public void Dispose() {}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) {}
	}
}
