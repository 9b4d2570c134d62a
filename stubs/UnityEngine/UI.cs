// Stand-in for Unity's UI module (not a rebuild): each element keeps its state; the start program prints it and delivers clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		/// <summary>No RectTransform here, so there is no size to set.</summary>
		public void SetNativeSize() { }
	}

	public class Slider : Behaviour
	{
		float _value;
		public float value { get => _value; set => _value = Math.Clamp(value, 0f, 1f); }
	}

	/// <summary>Not Unity's UnityEvent: one call the inspector lists under On Click.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		public object argument;
	}

	public class Button : Behaviour
	{
		public List<PersistentCall> onClick;

		/// <summary>Not a Unity API: the click the start program delivers; ignored while disabled or inactive.</summary>
		public bool Click()
		{
			if (!isActiveAndEnabled) return false;
			foreach (PersistentCall call in onClick)
			{
				MethodInfo m = call.target.GetType().GetMethod(call.method);
				try { m.Invoke(call.target, m.GetParameters().Select((p, i) => i == 0 && call.argument != null ? call.argument : p.DefaultValue).ToArray()); }
				catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			}
			return true;
		}
	}
}
