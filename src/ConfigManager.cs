/*
 * On Awake, loads the level config text through ResourceManager and maps the JSON to a list of
 * levels; GetInfo wraps a level id onto that list.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 配置表
/// </summary>
public class ConfigManager : MonoSingleton<ConfigManager>
{
	public GameLvConfig gameLvConfig;

	protected override void Awake()
	{
		base.Awake();
		gameLvConfig = JsonMapper.ToObject<GameLvConfig>(ResourceManager.Instance.Load(ResourceManager.GameLvConfig).text);
	}
}

public class GameLvConfig
{
	public List<GameLvInfo> lvList;

	/// <summary>
	/// 关卡配置, 超出配置的关卡循环使用
	/// </summary>
	public GameLvInfo GetInfo(int lvId)
	{
		// With 5 entries, level 7 uses entry 2; an empty list divides by zero, and a negative id
		// gives an invalid index.
		return lvList[lvId % lvList.Count];
	}
}

public class GameLvInfo
{
	// 小关数量
	public int LvNum;
}
