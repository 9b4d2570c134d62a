/*
 * Keeps one registry of UI layers and one of dialogs, each filled from objects already in the
 * scene and from prefabs under Resources. A prefab is instantiated the first time its id is
 * requested. Only one layer is shown at a time, while dialogs stack in _showDlgs with sibling
 * order following show order. It also holds run-wide values such as coins, revives left and
 * progress, keeping coinNum in step with AppData. AnimBack is a shared helper that runs a callback
 * when a legacy animation stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Enums;
public class UIMgr : MonoSingleton<UIMgr>
{

	[Header("可以复活的次数")]
	public int rebornNum =1;

	[Header("头顶的钻石")]
	public GameObject diamondInfo;
	[SerializeField]
	private Transform _layerRoot;
	[SerializeField]
	private Transform _dlgRoot;

	private BaseLayer _showLayer;

	[Header("boos受到的攻击数量")]
	public float boosHit;

	[Header("是否已经过关了")]
	public bool SuccessGame;

	[Header("主界面金币数量显示")]
	public Text _coinNumShow;

	[Header("结算界面进步数量显示")]
	public Text _resultCoinNum;

	[Header("本局游戏获得金币数量")]
	public int getCoinNum;

	[Header("当前关卡进度")]
	public float sliderValue;

	[Header("金币数量")]
	public int coinNum = 1;

	/// <summary>
	/// _layers and _dlgs hold live instances; _layerDic and _dlgDic hold prefabs to instantiate on
	/// demand.
	/// </summary>
	private Dictionary<LayerId, BaseLayer> _layers = new Dictionary<LayerId, BaseLayer>();
	private Dictionary<DlgId, BaseDlg> _dlgs = new Dictionary<DlgId, BaseDlg>();

	private Dictionary<LayerId, GameObject> _layerDic = new Dictionary<LayerId, GameObject>();
	private Dictionary<DlgId, GameObject> _dlgDic = new Dictionary<DlgId, GameObject>();
	private readonly List<BaseDlg> _showDlgs = new List<BaseDlg>();



    private void OnEnable()
    {
		// coinNum mirrors AppData: read here, written back in OnDisable and in ChangeCoinNum.
		coinNum = AppData.Instance.coinNum;
    }

    private void OnDisable()
    {
		AppData.Instance.coinNum = coinNum;
    }


    private void Start()
    {
		// Counts above 1000 show thousands plus one truncated hundreds digit: 2345 becomes 2.3K,
		// while exactly 1000 shows 1000.
		if(coinNum > 1000)
        {
			int thousands = coinNum / 1000;
			
			int hundreds = coinNum % 1000 / 100;
			_coinNumShow.text = thousands + "." + hundreds + "K";
			_resultCoinNum.text = thousands + "." + hundreds + "K";
		}
		else
        {
			_coinNumShow.text = coinNum.ToString();
			_resultCoinNum.text = coinNum.ToString();
		}
		diamondInfo.SetActive(false);
		StartCoroutine(LoadUI());
	}

	public void OpenSetDlg()
    {
		SoundManager.Instance.Play(SoundId.Btn);
		ShowDlg(DlgId.DlgSet);
    }

    /// <summary>
    /// Registers scene layers first so the splash can show at once, then waits a frame before each
    /// later step: scene dialogs, layer prefabs, dialog prefabs. Duplicate ids keep the first entry
    /// found.
    /// </summary>
    public IEnumerator LoadUI()
    {
		foreach (BaseLayer layer in _layerRoot.GetComponentsInChildren<BaseLayer>(true))
		{
			if (!_layers.ContainsKey(layer.id))
			{
				layer.gameObject.SetActive(false);
				_layers.Add(layer.id, layer);
			}
		}
		ShowLayer(LayerId.LayerSplash);
		yield return null;
		foreach (BaseDlg dlg in _dlgRoot.GetComponentsInChildren<BaseDlg>(true))
		{
			if (!_dlgs.ContainsKey(dlg.id))
			{
				dlg.transform.position = Vector3.zero;
				dlg.gameObject.SetActive(false);
				_dlgs.Add(dlg.id, dlg);
			}
		}
		yield return null;
		GameObject[] layerPrefabs = Resources.LoadAll<GameObject>("Prefabs/UIs/Layers");
		foreach (GameObject layerPrefab in layerPrefabs)
		{
			LayerId layerId = layerPrefab.GetComponent<BaseLayer>().id;
			if (!_layerDic.ContainsKey(layerId))
			{
				_layerDic.Add(layerId, layerPrefab);
			}
		}
		yield return null;
		GameObject[] dlgPrefabs = Resources.LoadAll<GameObject>("Prefabs/UIs/Dlgs");
		foreach (GameObject dlgPrefab in dlgPrefabs)
		{
			DlgId dlgId = dlgPrefab.GetComponent<BaseDlg>().id;
			if (!_dlgDic.ContainsKey(dlgId))
			{
				_dlgDic.Add(dlgId, dlgPrefab);
			}
		}
		yield return null;
	}

	public void ShowLayer(LayerId id, object obj = null)
	{
		// The current layer is hidden even when id is not found, which leaves no layer shown.
		if (_showLayer != null)
		{
			_showLayer.OnHide();
			_showLayer = null;
		}
		if (_layers.ContainsKey(id))
		{
			_layers[id].OnShow(obj);
			_showLayer = _layers[id];
			return;
		}
		if (_layerDic.ContainsKey(id))
		{
			// The instance is cached in _layers, so later calls reuse it instead of instantiating
			// again.
			BaseLayer baseLayer = Instantiate(_layerDic[id], _layerRoot).GetComponent<BaseLayer>();
			_layers.Add(id, baseLayer);
			baseLayer.transform.SetParent(_layerRoot);
			baseLayer.OnShow(obj);
			_showLayer = baseLayer;
			return;
		}
		Debug.LogError("Not Find Layer:" + id);
	}
	public void HideLayer(LayerId id = LayerId.LayerNone, bool destroy = false)
	{
		// With LayerNone the current layer is hidden; otherwise the named layer is hidden whether
		// or not it is current.
		if (id == LayerId.LayerNone && _showLayer != null)
		{
			_showLayer.OnHide();
			if (destroy)
			{
				_layers.Remove(_showLayer.id);
				Destroy(_showLayer.gameObject);
			}
			_showLayer = null;
			return;
		}
		if (_layers.ContainsKey(id))
		{
			if (_showLayer == _layers[id])
			{
				_showLayer = null;
			}
			_layers[id].OnHide();
			if (destroy)
			{
				Destroy(_layers[id].gameObject);
				_layers.Remove(id);
			}
		}
	}
	public void ShowDlg(DlgId id, object obj = null)
	{
		if (_dlgs.ContainsKey(id))
		{
			_dlgs[id].OnShow(obj);
			// Each new dialog goes right after the last shown one in sibling order, drawing it
			// above; the first goes to index 0.
			if (_showDlgs.Count == 0)
			{
				_dlgs[id].transform.SetSiblingIndex(0);
			}
			else
			{
				_dlgs[id].transform.SetSiblingIndex(_showDlgs[_showDlgs.Count - 1].transform.GetSiblingIndex() + 1);
			}
			_showDlgs.Add(_dlgs[id]);
			return;
		}
		if (_dlgDic.ContainsKey(id))
		{
			BaseDlg baseDlg = Instantiate(_dlgDic[id], _dlgRoot).GetComponent<BaseDlg>();
			baseDlg.transform.SetParent(_dlgRoot);
			_dlgs.Add(id, baseDlg);
			baseDlg.OnShow(obj);
			if (_showDlgs.Count == 0)
			{
				baseDlg.transform.SetSiblingIndex(0);
			}
			else
			{
				baseDlg.transform.SetSiblingIndex(_showDlgs[_showDlgs.Count - 1].transform.GetSiblingIndex() + 1);
			}
			_showDlgs.Add(_dlgs[id]);
			return;
		}
		Debug.LogError("Not Find Dlg:" + id);
	}
	public void DelDlg(DlgId id = DlgId.DlgNone, bool destroy = false)
	{
		if (id == DlgId.DlgNone)
		{
			BaseDlg baseDlg = null;
			// Walks from the newest entry down, dropping entries whose objects are already
			// inactive, and closes the first active one.
			for (int i = _showDlgs.Count - 1; i >= 0; i--)
			{
				if (_showDlgs[i].gameObject.activeSelf)
				{
					baseDlg = _showDlgs[i];
					_showDlgs.RemoveAt(i);
					break;
				}
				_showDlgs.RemoveAt(i);
			}
			if (baseDlg != null)
			{
				baseDlg.OnHide();
				if (destroy)
				{
					Destroy(baseDlg.gameObject);
					_dlgs.Remove(baseDlg.id);
				}
			}
			return;
		}
		// A dialog that is not showing is left as it is.
		int index = _showDlgs.FindIndex((BaseDlg obj) => obj.id == id);
		if (index < 0)
		{
			return;
		}
		BaseDlg shownDlg = _showDlgs[index];
		shownDlg.OnHide();
		_showDlgs.RemoveAt(index);
		if (destroy)
		{
			Destroy(shownDlg.gameObject);
			_dlgs.Remove(id);
		}
	}
	public bool IsShowDlg()
	{
		// Find returns a BaseDlg; Unity's Object-to-bool conversion gives true when an active
		// dialog is found.
		return _showDlgs.Find((BaseDlg obj) => obj.gameObject.activeSelf);
	}
	public T GetLayer<T>(LayerId id) where T : BaseLayer
	{
		if (_layers.ContainsKey(id))
		{
			return _layers[id] as T;
		}
		return default(T);
	}
	public T GetDlg<T>(DlgId id) where T : BaseDlg
	{
		// Only searches shown dialogs, so a registered but hidden dialog returns null.
		BaseDlg baseDlg = _showDlgs.Find((BaseDlg item) => item.id == id);
		if (baseDlg != null)
		{
			return baseDlg as T;
		}
		return default(T);
	}
	/// <summary>
	/// 头顶钻石
	/// </summary>
	/// <param name="showOrHide"></param>
	public void ShowDiamondInfo(bool showOrHide)
	{
		if(showOrHide)
        {
			diamondInfo.SetActive(true);
        }
		else
        {
			diamondInfo.SetActive(false);
        }
    }

	/// <summary>
	/// Polls once per frame until the clip stops, then runs act once; if the clip is not playing at
	/// the first check, act runs immediately.
	/// </summary>
	public IEnumerator AnimBack(Animation anim, string animName, System.Action act = null)
	{
		while (true)
		{
			if (anim.IsPlaying(animName))
			{
				yield return null;
			}
			else
			{
				if (act != null)
				{
					act();
				}
				break;
			}
		}
	}

	/// <summary>
	/// 游戏开始及相关操作
	/// </summary>
	public void StatGame()
	{
		StartCoroutine(Game());
	}
	IEnumerator Game()
	{
		// Clears the boss hit count, then after one second hides the diamond info, shows the run
		// layer and starts the player; the take-off sound follows half a second later.
		boosHit = 0;
		yield return new WaitForSeconds(1f);
		Player.Instance.moveStep = 0;
		ShowDiamondInfo( false);
		ShowLayer(LayerId.LayerRunIng);
		Player.Instance.moveBool = true;
		Player.Instance.rotationBoolUp = true;
		PlayTakeOff();
	}

	/// <summary>
	/// 播放音效
	/// </summary>
	public void PlayTakeOff()
    {
		StartCoroutine(timeOut());
	}
	IEnumerator timeOut()
	{
		yield return new WaitForSeconds(0.5f);
		SoundManager.Instance.Play(SoundId.TakeOff);
	}

	
	public void ChangeCoinNum(int num)
    {
		coinNum += num;
		// Same K format as Start, with the new total saved to AppData at once.
		if (coinNum > 1000)
		{
			int thousands = coinNum / 1000;

			int hundreds = coinNum % 1000 / 100;
			_coinNumShow.text = thousands + "." + hundreds + "K";
			_resultCoinNum.text = thousands + "." + hundreds + "K";
		}
		else
		{
			_coinNumShow.text = coinNum.ToString();
			_resultCoinNum.text = coinNum.ToString();
		}
		AppData.Instance.coinNum = coinNum;

	}
}
