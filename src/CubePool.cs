/*
 * Lays a column of pooled cubes out in rings and counts cleared cubes. CreateColumn resets the
 * count and the per-floor lists, then takes floorCount × floorOneNum cubes from the pool object
 * named pool_Cube. Each cube goes on a circle of the given radius in colorWork, at the height of
 * its floor, and is reset and given a random colour. Awake sets _instance, which other classes use
 * to reach colorWork, the materials and the count.
 */
using System.Collections.Generic;
using AndrewBox.Pool;
using Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 柱子上的cube
/// </summary>
public class CubePool : MonoBehaviour
{
	public static CubePool _instance;

	[Header("cube预制")]
	public GameObject cubePrefab;
	[Header("层数显示")]
	public Text floorText;
	public Text fText;
	[Header("落地的cube父节点")]
	public Transform noMoveCubeParent;
	[Header("柱子上的cube父节点")]
	public Transform colorWork;
	[Header("cube留在列表里的层")]
	public Dictionary<int, CubeItemList> cubeArrayList = new Dictionary<int, CubeItemList>();
	[Header("每层的cube")]
	public List<CubeItemList> mCubeItemList;
	[Header("每层的个数")]
	public int floorOneNum = 10;
	[Header("层数")]
	public int floorCount = 6;
	[Header("柱子半径")]
	public float radius = 1.54f;
	[Header("颜色材质: 0黑 1蓝 2粉 3绿 4黄 5白")]
	public List<Material> materialList;
	[Header("柱子开始时的cube数量")]
	public int allWork;
	[Header("第几根柱子")]
	public int zhuZhiIndex = 1;
	[Header("消除的数量")]
	public int count;

	private void Awake()
	{
		_instance = this;
	}

	public void AddCount()
	{
		count++;
		// The floor text shows the running count.
		floorText.text = count.ToString();
	}

	/// <summary>
	/// 从池里建第index根柱子
	/// </summary>
	public void CreateColumn(int index)
	{
		zhuZhiIndex = index;
		count = 0;
		mCubeItemList.Clear();
		Pool_Comp pool = Singletons.Get<Pool_Comp>("pool_Cube");
		// The template is set on every call, but it is copied only when no idle cube is waiting.
		pool.getList<CubeItem>().setTemplate(cubePrefab);
		pool.transform.parent = transform;
		for (int floor = 0; floor < floorCount; floor++)
		{
			mCubeItemList.Add(new CubeItemList());
			for (int i = 0; i < floorOneNum; i++)
			{
				CubeItem cube = pool.takeUnit<CubeItem>();
				// With 10 per floor the cubes sit 36° apart: cube 3 on floor 2 faces 108°, stands
				// at height 2 and gets id 2*10+3 = 23.
				Quaternion turn = Quaternion.Euler(0f, i * 360f / floorOneNum, 0f);
				cube.transform.SetParent(colorWork, false);
				cube.transform.localPosition = turn * new Vector3(0f, 0f, radius) + new Vector3(0f, floor, 0f);
				cube.transform.localRotation = turn;
				// 池里拿回来的cube可能落过或少了角
				cube.cubeObj0.transform.localPosition = Vector3.zero;
				foreach (CubeObj cubeObj in cube.GetComponentsInChildren<CubeObj>(true))
				{
					cubeObj.Initialize();
				}
				// The integer Random.Range excludes its upper bound, so the colour is 0 to
				// Count-1.
				cube.Initialize(false, Random.Range(0, materialList.Count), floor * floorOneNum + i);
				mCubeItemList[floor].cubrItem.Add(cube);
			}
		}
		// Counts every child of colorWork, including any cube left there from before.
		allWork = colorWork.childCount;
	}
}
