/*
 * GameObject layer numbers: two sets of six, Hie to Bai (8 to 13) and Hie1 to Bai1 (14 to 19),
 * then NoShow at 20.
 */
namespace PhysicsLayer
{
	/// <summary>
	/// 物理层 (GameObject.layer)
	/// </summary>
	public static class LayerId
	{
		public const int Hie = 8, Lan = 9, FenHong = 10, Lv = 11, Huang = 12, Bai = 13;
		public const int Hie1 = 14, Lan1 = 15, FenHong1 = 16, Lv1 = 17, Huang1 = 18, Bai1 = 19;
		public const int NoShow = 20;
	}
}
