using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
public class SplashLayer : BaseLayer
{
	[Header("进度条")]
	public Slider loadSlider;
	[Header("百分比")]
	public Text loadSliderText;

	public override void OnShow(object obj)
	{
		base.OnShow(obj);
		StartCoroutine(WaitForSeconds());
	}

	IEnumerator WaitForSeconds()
	{
		float _timer = 0;
		int _timer2 = 0;
		// Waits at least one second even if loading finishes sooner. The bar follows elapsed time,
		// not loadPercent.
		while (ResourceManager.Instance.loadPercent < 1f || _timer < 1f)
		{
			_timer += Time.deltaTime;
			loadSlider.value = _timer;
			_timer2 = (int)(System.Math.Round(_timer, 2)*100);
			// The percent text stops updating at or after 1 second, so it never shows more than
			// 100.
			if (_timer < 1)
			{
				loadSliderText.text = _timer2 + "%";
			}
			yield return null;
		}
		AsyncOperation async = SceneManager.LoadSceneAsync("Game");
		yield return async;
		UIMgr.Instance.ShowLayer(Enums.LayerId.LayerMain);
		UIMgr.Instance.ShowDiamondInfo( true);

	}

}
