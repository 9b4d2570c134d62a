/*
 * Shows a pooled hit effect at a point, coloured with one of CubePool's materials, and a coroutine
 * returns it to its pool after effectTime seconds. Each EffectsId has its own pool object, named
 * pool_ plus the id, whose template is the effectList entry at the id's numeric value.
 */
using System.Collections;
using System.Collections.Generic;
using AndrewBox.Pool;
using Enums;
using Tools;
using UnityEngine;

/// <summary>
/// 击中特效池
/// </summary>
public class HitPool : MonoBehaviour
{
	public static HitPool _instance;

	[Header("特效预制, 按EffectsId排列")]
	public List<GameObject> effectList;
	[Header("特效时长")]
	public float effectTime = 1f;

	private void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// 在pos用颜色colorId的材质显示特效 (两处调用flag都是false)
	/// </summary>
	public void Create(EffectsId id, Vector3 pos, int colorId, bool flag)
	{
		Pool_Comp pool = Singletons.Get<Pool_Comp>("pool_" + id);
		pool.getList<HitItem>().setTemplate(effectList[(int)id]);
		HitItem item = pool.takeUnit<HitItem>();
		item.transform.position = pos;
		// colorId must be a valid index into CubePool's material list.
		item.GetComponent<Renderer>().material = CubePool._instance.materialList[colorId];
		StartCoroutine(Back(item));
	}

	IEnumerator Back(HitItem item)
	{
		yield return new WaitForSeconds(effectTime);
		item.restore();
	}
}
