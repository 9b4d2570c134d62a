// Replacement for the AndrewBox pool framework, which can't be had here: script bases, pooled units and pools of copies.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndrewBox.Comp
{
	/// <summary>OnInitFirst runs on Awake, OnInitSecond on Start, OnUpdate each Update.</summary>
	public class BaseBehavior : MonoBehaviour
	{
		void Awake() { OnInitFirst(); }
		void Start() { OnInitSecond(); }
		void Update() { OnUpdate(); }
		protected virtual void OnInitFirst() { }
		protected virtual void OnInitSecond() { }
		protected virtual void OnUpdate() { }
	}
}

namespace AndrewBox.Pool
{
	public class Pooled_BehaviorUnit : AndrewBox.Comp.BaseBehavior
	{
		internal UnitList list;

		/// <summary>Puts the unit back, inactive, into the pool it came from.</summary>
		public virtual void restore()
		{
			gameObject.SetActive(false);
			if (list == null || list.idle.Contains(this)) return;
			transform.SetParent(list.owner, false);
			list.idle.Push(this);
		}
	}

	public class UnitList
	{
		internal Transform owner;
		internal GameObject template;
		internal readonly Stack<Pooled_BehaviorUnit> idle = new Stack<Pooled_BehaviorUnit>();
		public void setTemplate(GameObject template) { this.template = template; }
	}

	public class Pool_Comp : MonoBehaviour
	{
		readonly Dictionary<Type, UnitList> _lists = new Dictionary<Type, UnitList>();

		public UnitList getList<T>() where T : Pooled_BehaviorUnit
		{
			if (!_lists.TryGetValue(typeof(T), out UnitList list)) _lists[typeof(T)] = list = new UnitList { owner = transform };
			return list;
		}

		/// <summary>An idle unit, else a copy of the template, made active.</summary>
		public T takeUnit<T>() where T : Pooled_BehaviorUnit
		{
			UnitList list = getList<T>();
			T unit = list.idle.Count > 0 ? (T)list.idle.Pop() : UnityEngine.Object.Instantiate(list.template, transform).GetComponent<T>();
			unit.list = list;
			unit.gameObject.SetActive(true);
			return unit;
		}
	}
}

namespace Tools
{
	public static class Singletons
	{
		/// <summary>The scene's object of that name with a T, made on the first call.</summary>
		public static T Get<T>(string name) where T : Component
		{
			foreach (T found in UnityEngine.Object.FindObjectsOfType<T>())
				if (found.name == name) return found;
			return new GameObject(name).AddComponent<T>();
		}
	}
}

namespace AndrewBox.Util { }
namespace AndrewBox.EditorTools { }
namespace AndrewBox.DataPool { }
