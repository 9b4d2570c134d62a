/*
 * Sets boolMove on every active cube still under colorWork, the cubes left on the column.
 */
using UnityEngine;

/// <summary>
/// 结算时柱子上剩下的cube炸开
/// </summary>
public class SelfDestruction : MonoSingleton<SelfDestruction>
{
	public void Initialize()
	{
		foreach (CubeItem item in CubePool._instance.colorWork.GetComponentsInChildren<CubeItem>())
		{
			item.boolMove = true;
		}
	}
}
