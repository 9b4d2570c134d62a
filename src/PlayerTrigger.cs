/*
 * Singleton holding the player's hit flash and shield; ShowOrHide turns the particle and
 * round-number objects on or off together.
 */
using UnityEngine;

public class PlayerTrigger : MonoSingleton<PlayerTrigger>
{
	[Header("受击变色")]
	public HitChangeColor hitChangeColor;
	[Header("罩子")]
	public GameObject zhaozi;
	[Header("关卡条的粒子")]
	public GameObject particle;
	[Header("回合数")]
	public GameObject roundNum;

	/// <summary>
	/// 显示或隐藏关卡条的粒子和回合数
	/// </summary>
	public void ShowOrHide(bool show)
	{
		particle.SetActive(show);
		roundNum.SetActive(show);
	}
}
