/*
 * Takes coin units from the shared pool and flies visible ones from a world position into a UI
 * target, counting each arrival. On enable, coins still in flight are returned, then 50 hidden
 * coins are taken and immediately returned again. Create maps the start point from MainCamera's
 * view onto the UI camera. It tweens the coin along a three-point curve to the target, pulses the
 * target, then restores the coin and drops it from coinList.
 */
using System.Collections.Generic;
using UnityEngine;
using AndrewBox.Comp;
using AndrewBox.Pool;
using DG.Tweening;
using AndrewBox.DataPool;
using Tools;

public class CoinPool : BaseBehavior {


	public static CoinPool _instance;

	[Tooltip("组件对象池")]
	Pool_Comp coinPool = null;

	[Header("预制")]
	public GameObject coinPrefab;

	[Header("生成的金币的列表")]
	public List<CoinItem> coinList;
	[Header("生成的金币的列表2,只用一次")]
	public List<CoinItem> coinList2;

	public Camera MainCamera;

	Vector3 position = Vector3.zero;
	Vector3 scale    = Vector3.one;
	Vector3 scale2   = Vector3.one;

	// Use this for initialization
	protected override void OnInitFirst () {
		_instance = this;
	}

	protected override void OnInitSecond () {

	}

	// Update is called once per frame
	protected override void OnUpdate () {
	}

	void OnEnable(){
		Initialize ();
		StartCreate ();
	}

	/// <summary>
	/// Restores every coin still listed as in flight before starting an empty list.
	/// </summary>
	public void Initialize(){
		if (coinList.Count != 0) {
			for (int i = 0; i < coinList.Count; i++) {
				coinList [i].restore ();
			}
		}
		coinList = new List<CoinItem> ();
	}

	public void StartCreate(){
		for (int i = 0; i < 50; i++) {
			Create (this.transform.localPosition, true);
		}
		for (int i = 0; i < coinList2.Count; i++) {
			coinList2 [i].restore ();
		}
		coinList2 = new List<CoinItem> ();
	}

	/// <summary>
	/// With hide set, the coin is only recorded in coinList2 and not activated. With isAdd false,
	/// the flight still plays but getCoinNum is not raised.
	/// </summary>
	public void Create(Vector3 startPos,bool hide = false,bool isAdd = true){
		coinPool = Singletons.Get<Pool_Comp> ("pool_Coin");
		coinPool.getList<CoinItem> ().setTemplate (coinPrefab);
		coinPool.transform.parent = this.transform;
		var obj = coinPool.takeUnit<CoinItem> ();
		coinPool.transform.localPosition = position;
		coinPool.transform.localScale = scale;
		obj.transform.localScale = scale2;
		obj.transform.position = startPos;
		obj.transform.rotation = Quaternion.identity;

		if (hide) {
			coinList2.Add(obj);
		}
		else{

			obj.gameObject.SetActive(true);
			coinList.Add (obj);

			var isScaleCoin = false;
			var targetPos = this.transform;
			// Without a RunIngLayer the coins fly to this object's transform.
			if (RunIngLayer._instance != null) {
				targetPos = RunIngLayer._instance.coinPos;
				obj.transform.parent = targetPos;
			}
			// Passing through viewport coordinates puts the coin at the same screen spot under the
			// UI camera; its local z is then forced to 300.
			Vector3 pos1 = MainCamera.WorldToViewportPoint (obj.transform.position);
			obj.transform.position = UICamera._instance._UIcamera.ViewportToWorldPoint (pos1);
			obj.transform.localPosition = new Vector3 (obj.transform.localPosition.x, obj.transform.localPosition.y, 300f);

			// The curve's middle point is the start minus two offsets drawn from the list below.
			// For example, index1 = 0 and index2 = 6 subtract (-2, 2, 0), so the point lies at
			// start + (2, -2, 0).
			int index1 = UnityEngine.Random.Range (0, 7);
			int index2 = UnityEngine.Random.Range (0, 7);
			List<float> arr = new List<float> ();
			arr.Add (-2);
			arr.Add (-1);
			arr.Add (-0.5f);
			arr.Add (0);
			arr.Add (0.5f);
			arr.Add (1);
			arr.Add (2);

			Vector3[] arrPos = new Vector3[3];
			arrPos[0] = obj.transform.position;
			arrPos[1] = (obj.transform.position - new Vector3(arr[index1], arr[index2], 0f));
			arrPos[2] = targetPos.position;
			// Endless spin, 720 degrees per second; killed when the coin is restored.
			Tween t = obj.transform.DORotate(new Vector3(0f,720f,0f),1f,RotateMode.FastBeyond360).SetLoops(-1);
			Tweener tweenPath = obj.transform.DOPath (arrPos, 1f, PathType.CatmullRom,PathMode.Full3D);
			tweenPath.OnComplete (() => {
				// isScaleCoin is local to this Create call, so every arriving coin pulses the
				// target once. The counter rises in the pulse callback, 0.2 s after arrival.
				if (!isScaleCoin) {
					isScaleCoin = true;
					Sequence seq = DOTween.Sequence ();
					seq.Append (targetPos.transform.DOScale (new Vector3 (1.2f, 1.2f, 1.2f), 0.1f));
					seq.Append (targetPos.transform.DOScale (Vector3.one, 0.1f));
					seq.AppendCallback (() => {
						isScaleCoin = false;
						if (isAdd) {
							UIMgr.Instance.getCoinNum++;
						}
						if (RunIngLayer._instance != null) {
							RunIngLayer._instance.getCoinNum.text = UIMgr.Instance.getCoinNum.ToString ();
						}
					});
				}
				obj.transform.parent        = null;
				obj.transform.localScale    = Vector3.one;
				t.Kill ();
				obj.transform.localRotation = Quaternion.identity;
				obj.restore ();
				coinList.Remove (obj);
				
				if (tweenPath.onPause != null) {
					tweenPath.onPause();
				}
				if (t.onPause != null) {
					t.onPause();
				}
			});
			tweenPath.SetEase(Ease.InOutSine);
		}

	}


}
