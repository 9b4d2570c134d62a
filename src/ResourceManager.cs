/*
 * Loads text assets from Resources once per path and caches them, tracking progress as the number
 * of cached assets over the known paths.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 从Resources加载游戏要读的资源
/// </summary>
public class ResourceManager
{
	public static ResourceManager Instance = new ResourceManager();

	public const string GameLvConfig = "Config/GameLvConfig";
	private readonly string[] _paths = { GameLvConfig };
	private readonly Dictionary<string, TextAsset> _assets = new Dictionary<string, TextAsset>();

	// 加载进度 0到1
	public float loadPercent;

	public TextAsset Load(string path)
	{
		if (!_assets.ContainsKey(path))
		{
			_assets.Add(path, Resources.Load<TextAsset>(path));
			// With one known path, loading it gives 1/1 = 1; a path outside _paths still counts,
			// so progress can go past 1, and a null result is cached as well.
			loadPercent = _assets.Count / (float)_paths.Length;
		}
		return _assets[path];
	}
}
