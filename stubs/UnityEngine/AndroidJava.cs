// Stand-in for the Unity engine's Java bridge (AndroidJavaClass, AndroidJavaObject) and, behind it,
// the Java side the game reaches: the LeadBolt ad SDK's wrapper. Each call is logged and kept where
// the host can read it; no Java runs and no ad is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>
		/// Every construction and call, as "class.method(args)".
		/// </summary>
		public static readonly List<string> calls = new List<string>();

		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Record("new " + className + "(" + string.Join(", ", args) + ")");
		}

		internal AndroidJavaObject(string className, bool quiet)
		{
			this.className = className;
		}

		protected static void Record(string call)
		{
			calls.Add(call);
			Debug.Log("AndroidJavaObject > " + call);
		}

		public void Call(string methodName, params object[] args)
		{
			Record(className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public override string ToString()
		{
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
		}

		/// <summary>
		/// A static field of the class: an object that stands for the field's value.
		/// </summary>
		public T GetStatic<T>(string fieldName)
		{
			Record(className + "." + fieldName);
			return (T)(object)new AndroidJavaObject(className + "." + fieldName, true);
		}
	}
}
