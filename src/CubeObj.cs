/*
 * Corner trigger that sits two levels below its CubeItem. While testing and go are set, touching a
 * corner of another block with the same non-black color makes that block count up, spawn a bomb
 * effect and restore after 0.02 s. Touching the NoShow layer while the pillar has gravity marks
 * the block grounded and parks it under noMoveCubeParent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PhysicsLayer;

/// <summary>
/// 四个角的是CubeObj..只做碰撞检测
/// </summary>
public class CubeObj : MonoBehaviour
{
    public bool testing;
    public GameObject cuneItem;
    public bool go = true;
    void OnEnable()
    {
        Initialize();
    }

    public void Initialize()
    {
        go = true;
        testing = false;
        this.gameObject.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerStay(Collider Obj)
    {
        if (testing && go)
        {
            // Color match is judged by the parents' layers, which CubeItem.ChangeColor sets, and
            // the black Hie layer never matches.
            if (Obj.GetComponent<CubeObj>() != null && Obj.transform.parent.gameObject.layer == this.transform.parent.gameObject.layer && Obj.transform.parent.gameObject.layer != LayerId.Hie)
            {
                Obj.GetComponent<CubeObj>().Change();
                Debug.LogError("创建金币...");
            }
        }
    }
    public void Change()
    {
        CubePool._instance.AddCount();
        StartCoroutine(mRestore());
    }

    IEnumerator mRestore()
    {
        yield return new WaitForSeconds(0.02f);
        HitPool._instance.Create(Enums.EffectsId.Bomb,this.transform.position,this.transform.parent.parent.GetComponent<CubeItem>().colorId,false);
        this.gameObject.SetActive(false);
        this.transform.parent.parent.GetComponent<CubeItem>().restore();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerId.NoShow)
        {
            if (this.transform.parent.GetComponent<Rigidbody>().useGravity)
            {
                this.transform.parent.parent.GetComponent<CubeItem>().ground = true;
                this.transform.parent.parent.parent = CubePool._instance.noMoveCubeParent;
            }
        }
    }
}

/// <summary>
/// One floor's blocks, held in CubePool.mCubeItemList at index cubeId / floor size. Serializable
/// lets Unity store it inside another object's fields.
/// </summary>
[Serializable]
public class CubeItemList
{
    public List<CubeItem> cubrItem = new List<CubeItem>();
}
