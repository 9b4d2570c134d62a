using AndrewBox.Pool;

/// <summary>
/// 击中特效
/// </summary>
public class HitItem : Pooled_BehaviorUnit
{
}
