/*
 * Pooled UI object that records which UIPool prefab slot it came from.
 */
using AndrewBox.Pool;
using UnityEngine;

public class UIItem : Pooled_BehaviorUnit
{
	[Header("预制序号")]
	public int index;
}
