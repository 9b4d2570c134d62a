/*
 * Holds the player's scene references and round flags as a singleton. Info clears the moving,
 * shooting and countdown flags and hides each trail object. RestorePool sends the cubes under
 * CubePool back to their pool. OnAgain resets the camera and, when reborn is true, sets UIMgr's
 * rebornNum to 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家的状态
/// </summary>
public class Player : MonoSingleton<Player>
{
	[Header("主相机位置")]
	public Vector3 mainCameraV3;
	[Header("水下相机")]
	public Camera cubeWaterCamera;
	[Header("航母")]
	public HangMu hangMu;
	[Header("复活后可以得金币")]
	public bool countDownBool;
	[Header("移动步数")]
	public int moveStep;
	[Header("是否移动")]
	public bool moveBool;
	[Header("是否向上旋转")]
	public bool rotationBoolUp;
	[Header("是否死亡")]
	public bool isDeath;
	public bool gogo;
	[Header("是否结算")]
	public bool GameYes;
	[Header("是否射击")]
	public bool shooting;
	[Header("是否开始游戏")]
	public bool startGame;
	[Header("玩家的cube")]
	public Transform cube;
	[Header("特效")]
	public PlayerEffects playerEffects;
	[Header("玩家")]
	public GameObject playerObj;

	/// <summary>
	/// 一局结束: 停下移动, 射击, 倒计时, 隐藏尾气
	/// </summary>
	public void Info()
	{
		moveBool = false;
		shooting = false;
		countDownBool = false;
		foreach (GameObject weiQi in playerEffects.weiQiList)
		{
			weiQi.SetActive(false);
		}
	}

	/// <summary>
	/// 本局的cube回到池里
	/// </summary>
	public void RestorePool()
	{
		// Without includeInactive, cubes already restored and inactive are skipped; cubes under
		// noMoveCubeParent are included because they also sit under CubePool.
		foreach (CubeItem item in CubePool._instance.GetComponentsInChildren<CubeItem>())
		{
			item.restore();
		}
	}

	/// <summary>
	/// 准备再来一局: 相机复位, 复活次数恢复
	/// </summary>
	public void OnAgain(bool reborn)
	{
		CameraMove._instance.Init();
		if (reborn)
		{
			UIMgr.Instance.rebornNum = 1;
		}
	}
}

[Serializable]
public class PlayerEffects
{
	[Header("尾气")]
	public List<GameObject> weiQiList;
}
