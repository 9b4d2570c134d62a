/*
 * Switches the scene to a new water palette index. Only that index's object in materialList is
 * shown, and the floor texts, fog and water camera background take that index's colors. Awake runs
 * the switch once. ChangeColor runs it again only while changeColor is set, and the switch clears
 * that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
// 水的颜色变化
public class ChangeWaterColor : MonoBehaviour
{
    public static ChangeWaterColor Instance;

	[Header("水的颜色")]
	public List<Color> waterColorList;
	[Header("雾效的颜色")]
	public List<Color> fogColorList;

	[Header("多长时间改变一下水的颜色")]
	public int time1 = 5;
    private int time2 = 0;
    private int time3 = 0;

	float changeValue = 0.01f;

    private Color waterColor1;
    private Color waterColor2;

    //Ture变回去 false变成去
    [Header("变化")]
    public bool changeBool = false;
    public int id1;
    int id2;

    [Header("是否要改变颜色")]
    public bool changeColor = false; 
	[Header("雾效")]
	public Color mFogColor;
	[Header("水的材质球")]
	public List<GameObject> materialList;
    // Use this for initialization
    void Awake()
	{
        Instance = this;
		StartCoroutine (RandomId ());
	}

    private void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
	{
	}

    /// <summary>
    /// 渐变
    /// </summary>
    public void ChangeIng()
    {
    }

    /// <summary>
    /// 瞬间改变颜色
    /// </summary>
    public void ChangeColor()
    {
        if (changeColor)
        {
            StartCoroutine(RandomId());
        }
    }

    /// <summary>
    /// Waits one frame, then draws 0 to 4 until the result differs from id1. On the first run both
    /// ids are 0, so the pick is 1 to 4. If id2 already differs from id1, no draw happens and id1
    /// simply takes id2. waterColorList and fogColorList must have an entry at the chosen index.
    /// </summary>
    IEnumerator RandomId()
    {
        yield return  new WaitForSeconds (0f);

        while (id2 == id1)
        {
            id2 = UnityEngine.Random.Range(0, 5);
        }
        id1 = id2;

        //物理水
        for (int i = 0; i < materialList.Count; i++)
        {
            if (i == id1)
            {
                materialList[i].SetActive(true);
            }
            else
            {
                materialList[i].SetActive(false);
            }
        }

		//这里设置
		CubePool._instance.floorText.color =waterColorList[id1];
		CubePool._instance.fText.color 	   =waterColorList[id1];


		//红蓝夹杂
		RenderSettings.fogColor                      = fogColorList[id1];
		Player.Instance.cubeWaterCamera.backgroundColor = fogColorList [id1];          //在此添加背景颜色.

        // With the flag cleared, further ChangeColor calls do nothing until something sets it
        // again.
        changeColor = false;

		//做石头的颜色变化
		StartCoroutine(Stone.Instance.ChangeStone());
    }

    /// <summary>
    /// 改变点的变化
    /// </summary>
    public void ChangePoint(bool startBool)
    {
        // true snaps back to the local origin with no rotation. false moves to hangMu's end point,
        // flattened to y = 0, and copies that point's rotation.
        if (startBool)
        {
            transform.localPosition = Vector3.zero;
            transform.rotation = Quaternion.identity;
        }
        else
        {
            transform.position = new Vector3(Player.Instance.hangMu.endPoint.position.x, 0f, Player.Instance.hangMu.endPoint.position.z);
            transform.rotation = Player.Instance.hangMu.endPoint.rotation;
        }
    }
}
