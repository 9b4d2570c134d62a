/*
 * Serializable data holders that group scene references for the boss progress bar, the in-game
 * level progress bar and the in-game number tips, so each group shows as one nested block in the
 * Unity inspector. They hold no logic; other scripts read and set these fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// bosss进度条的信息
/// </summary>
[Serializable]
public class BossSliderInfo
{
    [Header("父节点")]
    public GameObject obj;
    [Header("bossSlider图片")]
    public UnityEngine.UI.Image bossSlider;
    [Header("进度条入场跟出场动画")]
    public Animation bossSliderAnim;
}
    /// <summary>
    /// 游戏界面关卡进度条信息
    /// </summary>
[Serializable]
public class GamgeSliderInfo
{
    [Header("整体信息")]
    public GameObject obj;
    [Header("进入跟出去动画")]
    public Animation infoAnim;
    [Header("进度条")]
    public UnityEngine.UI.Image imgSlider;
    [Header("横杠")]
    public List<Transform> hangGangList;
    [Header("当前关卡")]
    public UnityEngine.UI.Text nowLv;
    [Header("下一个关卡")]
    public UnityEngine.UI.Text nextLv;
}
/// <summary>
/// 游戏界面显示数字信息
/// </summary>
[Serializable]
public class TipsInfo
{
    [Header("左右")]
    public List<Transform> leftRihtList;
    [Header("图片")]
    public List<Sprite> spriteList;
    
}
