/// <summary>
/// 玩家数据, 存在内存里
/// </summary>
public class AppData
{
	public static AppData Instance = new AppData();

	// 金币数量
	public int coinNum;
	// 黑色砖块的血量
	public int heiseBlood = 3;
	// 结算界面打开的次数
	public int teachTimes;
	// 显示的关卡
	public int m_lvId;
	// 当前关卡
	public int lvId;
	// 到达的最高关卡
	public int lvIdMax;
	// 游戏界面打开的次数
	public int isFirstT;
}
