/*
 * Hands out pooled UI objects by prefab slot, each slot having its own pool object named pool_UI
 * plus the index. Each item is parented to the target and placed at its origin. Restore scans the
 * scene for active items and returns those carrying the given slot index stamped by Create.
 */
using System.Collections.Generic;
using AndrewBox.Pool;
using Tools;
using UnityEngine;

/// <summary>
/// UI对象池
/// </summary>
public class UIPool : MonoBehaviour
{
	public static UIPool _instance;

	[Header("预制: 0升级动画 1教学拖尾点 2左赞叹 3右赞叹")]
	public List<GameObject> prefabList;

	private void Awake()
	{
		_instance = this;
	}

	public UIItem Create(int index, Transform at)
	{
		Pool_Comp pool = Singletons.Get<Pool_Comp>("pool_UI" + index);
		pool.getList<UIItem>().setTemplate(prefabList[index]);
		UIItem item = pool.takeUnit<UIItem>();
		// The stamped index is what Restore later matches on.
		item.index = index;
		item.transform.SetParent(at, false);
		item.transform.localPosition = Vector3.zero;
		return item;
	}

	/// <summary>
	/// 回收教学拖尾点
	/// </summary>
	public void RestoreTeachUI()
	{
		Restore(1);
	}

	/// <summary>
	/// 回收升级动画
	/// </summary>
	public void RestoreUpAnima()
	{
		Restore(0);
	}

	private void Restore(int index)
	{
		foreach (UIItem item in FindObjectsOfType<UIItem>())
		{
			if (item.index == index)
			{
				item.restore();
			}
		}
	}
}
