/*
 * Exposes the UI camera through a static _instance set on Awake.
 */
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static UICamera _instance;

	[Header("UI相机")]
	public Camera _UIcamera;

	private void Awake()
	{
		_instance = this;
	}
}
