/*
 * Layer base with an id; shown and hidden by toggling active.
 */
using Enums;
using UnityEngine;

public class BaseLayer : MonoBehaviour
{
	[Header("界面ID")]
	public LayerId id;

	public virtual void OnShow(object obj)
	{
		gameObject.SetActive(true);
	}

	public void OnHide()
	{
		gameObject.SetActive(false);
	}
}
