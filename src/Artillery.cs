using UnityEngine;

/// <summary>
/// 炮台
/// </summary>
public class Artillery : MonoBehaviour
{
}
