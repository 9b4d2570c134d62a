using UnityEngine;

/// <summary>
/// 航母
/// </summary>
public class HangMu : MonoBehaviour
{
	[Header("终点")]
	public Transform endPoint;
}
