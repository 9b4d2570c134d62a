/*
 * A pooled block whose color id selects its physics layers and its material from CubePool.
 * Initialize resets per-use state. ChangeColor applies a color and, when asked, releases the
 * pillar to gravity and records its start height. OnUpdate watches that fall, drives a burst by
 * hand and nudges a hit black block sideways. restore removes the block from its floor's list in
 * CubePool and may spawn coins before returning it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using AndrewBox.Comp;
using AndrewBox.Pool;
using AndrewBox.Util;
using PhysicsLayer;
/// <summary>
/// 创建的cube
/// </summary>
public class CubeItem : Pooled_BehaviorUnit
{

    [Header("颜色ID")]
    public int colorId = 0;
    [Header("颜色ID2")]
    public int colorId2 = 0;
    [Header("柱子")]
    public GameObject cubeObj0;
    public CubeObj cubeObj;
    public Artillery artillery;

    [Header("时间到了时候炸开")]
    public bool boolMove;
    private int time1 = 0;
    float speed = 0;
    [Header("是否已经落到地面上")]
    public bool ground = false;

    [Header("刚体")]
    public Rigidbody cubeRigidbody;

    Vector3 burstDir;
    float step;
    public int cubeId;

    [Header("起始Y值坐标")]
    public float y;
    [Header("目前Y值")]
    float yNow = 0;
    [Header("是否开始算")]
    public bool go = false;
    [Header("距离")]
    public float des;
    [Header("是否已经移除过了")]
    public bool del = false;

    [Header("黑色砖块的血量")]
    public int mHeiseBlood;

    /// <summary>
    /// Blocks per floor, so cubeId / floorNum is the floor index; cubeId 23 with 10 per floor is
    /// floor 2. Initialize overwrites this with CubePool.floorOneNum.
    /// </summary>
    [Header("每层的个数")]
    int floorNum = 10;
    Vector3 v1 = new Vector3(1.71f, 0f, 0f);
    Vector3 v2 = new Vector3(1.1f, 0f, 0f);

    public HitChangeColor hitChangeColor;
    public bool isNoCreate = false;
    bool _yesArtillery;
    bool move = false;
    int layerId = 10;
    // Use this for initialization
    protected override void OnInitFirst()
	{

	}


	protected override void OnInitSecond()
	{
	}

    


    // Update is called once per frame
    protected override void OnUpdate()
    {
        // Burst motion: physics is turned off and the cube is moved by hand along burstDir, faster
        // each frame.
        if (boolMove && !ground)
        {
            cubeRigidbody.useGravity = false;
            cubeRigidbody.isKinematic = true;
            time1++;
            speed += 0.2f;
            transform.Translate(burstDir * speed);
            // After 100 frames, with speed grown to 20, the pillar is frozen. The block is then
            // restored with isNoCreate set, so no coins spawn.
            if(time1 % 100 == 0)
            {
                cubeObj0.GetComponent<Rigidbody>().useGravity = false;
                cubeObj0.GetComponent<Rigidbody>().isKinematic = true;

                boolMove = false;
                 time1 = 0;

                isNoCreate = true;
                restore();
            }
        }

        if (go && !del)
        {
            yNow = Mathf.Abs(cubeObj0.transform.localPosition.y);
            des = Mathf.Abs(y - yNow);
            // The fall counts as done once the pillar is 3 units from the height y recorded in
            // ChangeColor. Starting at 0.5 and now at -2.5 gives |0.5 - 2.5| = 2, so it is still
            // falling; at -3.5 the gap reaches 3.
            if (des >= 0.3f * 10)
            {
                go = false;
                CubePool._instance.AddCount();
                transform.parent = CubePool._instance.noMoveCubeParent;

                // Artillery blocks are counted and re-parented, then leave OnUpdate here, skipping
                // the sideways nudge for this frame.
                if (_yesArtillery)
                {
                    return;
                }

                if (colorId != 0)
                {
                    // Colored blocks leave their floor's list unless that floor has an entry in
                    // cubeArrayList. Matching is by GameObject name, which Initialize sets to
                    // cubeId.
                    if (!CubePool._instance.cubeArrayList.ContainsKey(cubeId / floorNum))
                    {

                        if (CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem.Count != 0)
                        {
                            for (int i = 0; i < CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem.Count; i++)
                            {
                                if (CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem[i].gameObject.name == cubeId.ToString())
                                {
                                    CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem.Remove(CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem[i]);
                                    del = true;
                                }
                            }
                        }
                    }
                }
            }
        }

		HieSeMove2 ();

    }


    /// <summary>
    /// Artillery blocks ignore restore entirely. Other blocks leave their floor's list as in
    /// OnUpdate. While the countdown runs and isNoCreate is clear, six coins are created: three
    /// that raise the coin count and three that only fly.
    /// </summary>
    public override void restore()
    {
		if(_yesArtillery)
		{
			return;
		}
        if (CubePool._instance.cubeArrayList.ContainsKey(cubeId / (CubePool._instance.floorOneNum)))
        {

        }
        else
        {
            if (CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem.Count != 0)
            {
                for (int i = 0; i < CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem.Count; i++)
                {
                    if (CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem[i].gameObject.name == cubeId.ToString())
                    {
                        CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem.Remove(CubePool._instance.mCubeItemList[(cubeId / floorNum)].cubrItem[i]);
                        del = true;
                    }
                }
            }
        }
        if (Player.Instance.countDownBool)
        {
            if(!isNoCreate)
            {
                SoundManager.Instance.Play(Enums.SoundId.Coin);
                for (int i = 0; i < 3; i++)
                {
                    CoinPool._instance.Create(this.transform.position);
                    CoinPool._instance.Create(this.transform.position, false, false);
                }
            }
        }

        base.restore();
    }

    /// <summary>
    /// Resets everything a reused block carries over, including black-block health from AppData. A
    /// non-artillery block is first shown as color 0, with its pillar frozen. id is only stored in
    /// colorId, which ChangeColor applies later when called with change true.
    /// </summary>
    public void Initialize(bool yesArtillery,int id,int _cubeId)
    {
		floorNum = CubePool._instance.floorOneNum;
        isNoCreate = false;
        mHeiseBlood = AppData.Instance.heiseBlood;
        this.gameObject.name = _cubeId.ToString();
        del = false;
        go = false;
        cubeId = _cubeId;
        boolMove = false;
        speed = 0;
        time1 = 0;
        ground = false;
        float dx = UnityEngine.Random.Range(-1f, 1f);
        float dy = UnityEngine.Random.Range(-1f, 1f);
        float dz = UnityEngine.Random.Range(-1f, 1f);
        // dx is used for both x and z, so the drift is along a diagonal; dz and step are
        // not used in the shown code.
        burstDir = new Vector3(dx, dy, dx);
        step = UnityEngine.Random.Range(0.01f, 0.1f);
        colorId2 = 0;
        _yesArtillery = yesArtillery;

        if (yesArtillery)
        {
            return;
        }

        ChangeColor(colorId2);
        colorId = id;
    }

    /// <summary>
    /// 改变颜色
    /// </summary>
    /// <param name="_id"></param>
    public void ChangeColor(int _id = 0,bool change = false,int index = -1)
    {
        // With change true, colorId replaces _id and the pillar is handed to physics, starting the
        // fall OnUpdate tracks. Ids 0 to 5 set matching layers on the block, pillar and corner.
        // Any id still indexes materialList.
        if (change)
        {
            go = true;
            _id = colorId;
            cubeObj0.GetComponent<Rigidbody>().useGravity = true;
            cubeObj0.GetComponent<Rigidbody>().isKinematic = false;


        }
        else
        {
            cubeObj0.GetComponent<Rigidbody>().useGravity = false;
            cubeObj0.GetComponent<Rigidbody>().isKinematic = true;
        }
        switch (_id)
        {
            case 0:
                this.gameObject.layer = LayerId.Hie;
				cubeObj0.layer = LayerId.Hie;
				cubeObj.gameObject.layer = LayerId.Hie1;

                break;
            case 1:
                this.gameObject.layer = LayerId.Lan;
				cubeObj0.layer = LayerId.Lan;
				cubeObj.gameObject.layer = LayerId.Lan1;

                break;
            case 2:
                this.gameObject.layer = LayerId.FenHong;
				cubeObj0.layer = LayerId.FenHong;
				cubeObj.gameObject.layer = LayerId.FenHong1;

                break;
            case 3:
                this.gameObject.layer = LayerId.Lv;
				cubeObj0.layer = LayerId.Lv;
				cubeObj.gameObject.layer = LayerId.Lv1;

                break;
            case 4:
                this.gameObject.layer = LayerId.Huang;
				cubeObj0.layer = LayerId.Huang;
				cubeObj.gameObject.layer = LayerId.Huang1;

                break;
			case 5:
				this.gameObject.layer = LayerId.Bai;
				cubeObj0.layer = LayerId.Bai;
				cubeObj.gameObject.layer = LayerId.Bai1;
				break;
        }
        cubeObj0.GetComponent<Renderer>().material = CubePool._instance.materialList[_id];

        // Taken after the layer and material switch, so OnUpdate measures the fall from this
        // height.
        y = Mathf.Abs(cubeObj0.transform.localPosition.y);
    }

    /// <summary>
    /// 黑色砖块移动
    /// </summary>
    public void HieSeMove(bool zhengfu)
    {
        hitChangeColor.ChangeBool();        //车会抖动的效果.
        // Each hit starts a nudge of about 0.5 units along +x when zhengfu is true, else -x, and
        // costs one health. At zero, a bomb effect is spawned and the block is restored.
        moveLeft = 0.5f;
        move = true;
        if (zhengfu)
        {
            moveDir = new Vector3(1f, 0f, 0f);
        }
        else
        {
            moveDir = new Vector3(-1f, 0f, 0f);
        }
		mHeiseBlood--;
        if (mHeiseBlood <= 0)
        {
            move = false;
			//生成的别的效果，到了之后 删掉
			HitPool._instance.Create(Enums.EffectsId.Bomb,cubeObj0.transform.position,colorId,false);

			restore();
        }
    }
    float moveLeft = 0.5f;
    Vector3 moveDir = new Vector3(-1f, 0f, 0f);
    void HieSeMove2()
    {
        if (move)
        {
            // moveLeft drops by 0.05 per frame from 0.5, so the pillar moves about ten steps of
            // 0.05 before stopping.
            moveLeft -= 0.05f;
            if (moveLeft <= 0)
            {
                move = false;
            }
            cubeObj0.transform.Translate(moveDir * 0.05f, Space.Self);
        }
    }
}
