using Enums;

/// <summary>
/// 主界面
/// </summary>
public class MainLayer : BaseLayer
{
	public static MainLayer Instance;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// 准备开始一局: 建第一根柱子
	/// </summary>
	public void StartGame(bool again)
	{
		// 从结算界面再来时, 按钮音效已经播过了
		if (!again)
		{
			SoundManager.Instance.Play(SoundId.Btn);
		}
		CubePool._instance.CreateColumn(1);
	}
}
