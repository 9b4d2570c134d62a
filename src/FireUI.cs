/*
 * Shows a power level as "Lv.N"; UpPower adds one, redraws the text and spawns UIPool slot 0 under
 * this object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算界面的火力等级
/// </summary>
public class FireUI : MonoBehaviour
{
	[Header("火力等级")]
	public int powerLv = 1;
	[Header("火力等级显示")]
	public Text lvText;

	public void RefreshLv()
	{
		lvText.text = "Lv." + powerLv;
	}

	public void UpPower()
	{
		powerLv++;
		RefreshLv();
		UIPool._instance.Create(0, transform);
	}
}
