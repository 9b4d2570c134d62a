/*
 * Singleton holding whether the current level is a boss level.
 */
using UnityEngine;

public class UserData : MonoSingleton<UserData>
{
	[Header("是否是boss关")]
	public bool isBoss;
}
