/*
 * Fills a splash loading bar, then loads the Game scene and switches to the main layer.
 */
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
		StartCoroutine(WaitForLoad());
	}

	IEnumerator WaitForLoad()
	{
		float timer = 0;
		int percent = 0;
		// Loops until resources finish loading and at least one second has passed; the bar shows
		// elapsed time, so 0.456 s shows 46%, and the text stops updating at one second.
		while (ResourceManager.Instance.loadPercent < 1f || timer < 1f)
		{
			timer += Time.deltaTime;
			loadSlider.value = timer;
			percent = (int)(System.Math.Round(timer, 2)*100);
			if (timer < 1)
			{
				loadSliderText.text = percent + "%";
			}
			yield return null;
		}
		AsyncOperation async = SceneManager.LoadSceneAsync("Game");
		yield return async;
		UIMgr.Instance.ShowLayer(Enums.LayerId.LayerMain);
		UIMgr.Instance.ShowDiamondInfo( true);

	}

}
