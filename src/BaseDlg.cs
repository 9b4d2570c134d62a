/*
 * Dialog base with an id; shown and hidden by toggling active.
 */
using Enums;
using UnityEngine;

public class BaseDlg : MonoBehaviour
{
	[Header("弹窗ID")]
	public DlgId id;

	public virtual void OnShow(object obj)
	{
		gameObject.SetActive(true);
	}

	public void OnHide()
	{
		gameObject.SetActive(false);
	}
}
