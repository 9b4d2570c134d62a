/*
 * ChangeStone gives each stone the material at the water's current index id1 and finishes in the
 * frame it starts; materialList needs an entry for every water index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 石头跟着水变色
/// </summary>
public class Stone : MonoSingleton<Stone>
{
	[Header("石头")]
	public List<Renderer> stoneList;
	[Header("石头材质, 按水的颜色排列")]
	public List<Material> materialList;

	public IEnumerator ChangeStone()
	{
		foreach (Renderer stone in stoneList)
		{
			stone.material = materialList[ChangeWaterColor.Instance.id1];
		}
		yield break;
	}
}
