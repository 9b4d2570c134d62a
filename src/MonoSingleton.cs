/*
 * Base that stores in Instance the latest T woken; overriding Awake must call base.
 */
using UnityEngine;

/// <summary>
/// 场景里唯一的管理器
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = (T)this;
	}
}
