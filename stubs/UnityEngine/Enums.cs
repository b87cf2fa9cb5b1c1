// Stand-in for the Unity engine: the attributes and enums the scripts use.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only one required type can be given here; Unity also has constructors that take two or
		/// three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum WrapMode { Default = 0, ClampForever = 8 }
	public enum DeviceOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11 }
	public enum SystemLanguage { Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Polish = 27, Spanish = 34 }
	public enum iPhoneNetworkReachability { NotReachable = 0, ReachableViaWiFiNetwork = 2 }

	public enum KeyCode { Escape = 27, Mouse0 = 323 }
}
