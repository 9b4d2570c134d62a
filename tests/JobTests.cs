using System.Collections.Generic;
using System.Linq;
using AndrewBox.Pool;
using Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does, reached as the game reaches it.</summary>
public class JobTests : Scene
{
	[Fact]
	public void StartUpShowsTheSplashUntilLoadedThenTheMainLayer()
	{
		UI.coinNum = 2567;
		ResourceManager.Instance = new ResourceManager();
		Wait(0.5f);
		Assert.Equal("2.5K", UI._coinNumShow.text);
		Assert.False(UI.diamondInfo.activeSelf);
		Assert.Equal(0.5f, Active<Slider>().Single().value, 2);
		Assert.Equal("50%", Active<Text>().Single(t => t.name == "LoadPercent").text);
		Wait(1f);
		Assert.True(Shown("SplashLayer"));
		ResourceManager.Instance.Load(ResourceManager.GameLvConfig);
		Assert.Equal(1f, ResourceManager.Instance.loadPercent);
		Wait(0.1f);
		Assert.False(Shown("SplashLayer"));
		Assert.True(Shown("MainLayer"));
		Assert.True(UI.diamondInfo.activeSelf);
		Assert.NotNull(Player.Instance);
	}

	[Fact]
	public void LayersAndDialogsShowHideAndDelete()
	{
		ToMenu();
		Said();
		Click("SetBtn");
		Assert.Contains("sound: Btn", Said());
		Assert.True(UI.IsShowDlg());
		Assert.True(UI.GetDlg<BaseDlg>(DlgId.DlgSet).gameObject.activeSelf);
		Click("CloseBtn");
		Assert.False(UI.IsShowDlg());
		Assert.Null(UI.GetDlg<BaseDlg>(DlgId.DlgSet));
		UI.ShowDlg(DlgId.DlgSet);
		UI.DelDlg(DlgId.DlgSet);
		Assert.False(UI.IsShowDlg());
		UI.DelDlg(DlgId.DlgSet);

		UI.ShowLayer(LayerId.LayerRunIng);
		RunIngLayer hud = UI.GetLayer<RunIngLayer>(LayerId.LayerRunIng);
		Assert.False(UI.GetLayer<MainLayer>(LayerId.LayerMain).gameObject.activeSelf);
		UI.HideLayer(LayerId.LayerRunIng);
		UI.ShowLayer(LayerId.LayerRunIng);
		Assert.Same(hud, UI.GetLayer<RunIngLayer>(LayerId.LayerRunIng));
		UI.HideLayer(LayerId.LayerNone, true);
		Assert.Null(UI.GetLayer<RunIngLayer>(LayerId.LayerRunIng));
		Assert.True(hud == null);
	}

	[Fact]
	public void StartBtnBuildsTheColumnThenShowsTheHud()
	{
		ToMenu();
		Click("StartBtn");
		Assert.Equal(Cubes.floorCount * Cubes.floorOneNum, Cubes.colorWork.childCount);
		Assert.Equal(Cubes.colorWork.childCount, Cubes.allWork);
		Wait(0.9f);
		Assert.False(Player.Instance.moveBool);
		Wait(0.2f);
		Assert.True(Shown("RunIngLayer(Clone)"));
		Assert.False(Shown("MainLayer"));
		Assert.False(UI.diamondInfo.activeSelf);
		Assert.True(Player.Instance.moveBool);
		Assert.DoesNotContain("TakeOff", Said());
		Wait(0.5f);
		Assert.Contains("sound: TakeOff", Said());
	}

	[Fact]
	public void HudShowsLevelsDividersAndProgress()
	{
		AppData.Instance.m_lvId = 4;
		AppData.Instance.lvId = 3;
		ToRound();
		GamgeSliderInfo bar = Hud.gamgeSliderInfo;
		Assert.Equal("5", bar.nowLv.text);
		Assert.Equal("6", bar.nextLv.text);
		Assert.Equal(3, bar.hangGangList.Count(h => h.gameObject.activeSelf));
		Assert.Equal(95f, bar.hangGangList[0].localPosition.x);
		foreach (CubeItem cube in Cubes.colorWork.GetComponentsInChildren<CubeItem>().Take(15)) cube.restore();
		Frame();
		Assert.Equal(0.25f * 15 / Cubes.allWork, bar.imgSlider.fillAmount, 4);
		Assert.Equal(bar.imgSlider.fillAmount, UI.sliderValue);
		Hud.GameOver();
		Frame();
		Assert.Equal(1f, bar.imgSlider.fillAmount);
	}

	[Fact]
	public void TutorialHandLoopsLeavingDotsUntilASwipe()
	{
		ToRound();
		AppData.Instance.lvId = 1;
		Hud.StartTeach();
		Assert.False(Hud.TeachObj.activeSelf);
		AppData.Instance.lvId = 0;
		Hud.StartTeach();
		Vector3 start = Hud.teachT.localPosition;
		Wait(1f);
		Assert.True(Vector3.Distance(start, Hud.teachT.localPosition) > 50f);
		Assert.InRange(Hud.dian_Pos.childCount, 5, 6);
		Wait(2f);
		Assert.True(Vector3.Distance(start, Hud.teachT.localPosition) < 2f);
		Hud.isMove = true;
		Wait(1.9f);
		Assert.True(Hud.teachTip.activeSelf);
		Wait(0.2f);
		Assert.False(Hud.teachTip.activeSelf);
		Assert.False(Hud.TeachObj.activeSelf);
		Assert.Equal(0, Hud.dian_Pos.childCount);
	}

	[Fact]
	public void AgainBtnRevivesWithGo321ThenAShieldForInvincibleTime()
	{
		ToRound();
		Said();
		Hud.ShowAgainBtn();
		Wait(1f);
		Assert.Equal("4", Hud.countDownText.text);
		Click("AgainBtn");
		string said = Said();
		Assert.Contains("sound: countDown", said);
		Assert.Contains("statistics id=3", said);
		Wait(2.7f);
		said = Said();
		Assert.True(said.IndexOf("VO_3") < said.IndexOf("VO_2") && said.IndexOf("VO_2") < said.IndexOf("VO_Go") && said.IndexOf("VO_3") >= 0);
		Assert.Equal(0, UI.rebornNum);
		Assert.True(Player.Instance.countDownBool);
		Assert.True(Player.Instance.playerEffects.weiQiList.All(w => w.activeSelf));
		Assert.True(PlayerTrigger.Instance.zhaozi.activeSelf);
		BoxCollider body = Player.Instance.playerObj.GetComponent<BoxCollider>();
		body.enabled = false;
		Renderer skin = PlayerTrigger.Instance.hitChangeColor.mRenderer;
		int flashes = 0;
		for (int i = 0; i < 200; i++)
		{
			Material before = skin.material;
			Frame();
			if (skin.material != before) flashes++;
		}
		Assert.Equal(6, flashes);
		Assert.False(PlayerTrigger.Instance.zhaozi.activeSelf);
		Assert.True(body.enabled);
		Assert.Equal("4", Hud.countDownText.text);
	}

	[Fact]
	public void TipsPraiseAndBossBar()
	{
		ToRound();
		Said();
		Hud.ShowTipsAnim(true, 0);
		Assert.True(Hud.tipAnima.gameObject.activeSelf);
		Assert.Equal("TipsBg2", Hud.tipsBg.sprite.name);
		Wait(2.1f);
		Assert.False(Hud.tipAnima.gameObject.activeSelf);
		Assert.DoesNotContain("UiOut", Said());
		Wait(0.15f);
		Assert.Contains("sound: UiOut", Said());
		Hud.ShowTipsAnim(true, 1);
		Assert.Equal("TipsBg" + ChangeWaterColor.Instance.id1, Hud.tipsBg.sprite.name);
		Assert.Equal("Tips1", Hud.tipsImg.sprite.name);
		Wait(0.9f);
		Assert.DoesNotContain("UiOut", Said());
		Wait(0.15f);
		Assert.Contains("sound: UiOut", Said());

		Hud.ShowTipsInfo();
		UIItem praise = Active<UIItem>().Single();
		Assert.Same(Hud.tipsInfo.leftRihtList[praise.index - 2], praise.transform.parent);

		Hud.ShowOrHide(true);
		Assert.True(Hud.bossSliderInfo.obj.activeSelf);
		Hud.ShowOrHide(false);
		Wait(0.4f);
		Assert.False(Hud.bossSliderInfo.obj.activeSelf);
		Assert.True(Hud.gamgeSliderInfo.infoAnim.IsPlaying("GamgeSliderInfoIn"));
	}

	[Fact]
	public void ResultScreenAddsTheCoinsAndShowsStarsAndTeach()
	{
		ToMenu();
		Said();
		UI.getCoinNum = 123;
		ShowResult(0.6f);
		Assert.Equal(new[] { "1", "2", "3" }, new[] { Result.num_baiwei.text, Result.num_shiwei.text, Result.num_gewei.text });
		Assert.Equal(123, AppData.Instance.coinNum);
		Assert.Equal("123", UI._resultCoinNum.text);
		Assert.Equal(0, UI.getCoinNum);
		Assert.Equal(2, Result.stars.Count(s => s.activeSelf));
		Assert.True(Result.RestartBtn.gameObject.activeSelf && Result.failed.activeSelf && !Result.NextPassBtn.gameObject.activeSelf);
		Assert.Equal(new[] { "0", "1", "2", "3" }, Result.Lv_T.Select(t => t.text));
		string said = Said();
		Assert.Contains("sound: Star", said);
		Assert.Contains("statistics id=0", said);
		Assert.True(Result.upTeachUI.activeSelf);

		Click("UpCloseBtn");
		Assert.False(Result.upTeachUI.activeSelf);
		Assert.Equal("Lv.2", Result.fireUI.lvText.text);
		Assert.Single(Active<UIItem>());
		Click("TeachBtn");
		Assert.True(Result.TeachUIshow.activeSelf);
		Assert.Empty(Active<UIItem>());
		Click("TeachCloseBtn");
		Assert.False(Result.TeachUIshow.activeSelf);
	}

	[Fact]
	public void ResultButtonsResetTheSceneAndGoOn()
	{
		ToRound();
		AppData.Instance.lvId = AppData.Instance.m_lvId = AppData.Instance.lvIdMax = 2;
		ChangeWaterColor.Instance.ChangePoint(false);
		Player.Instance.cube.position = Vector3.one;
		UI.SuccessGame = true;
		ShowResult(0.5f);
		Click("RestartBtn");
		Assert.Equal(1, AppData.Instance.lvId);
		Assert.Equal(1, AppData.Instance.m_lvId);
		Assert.False(UI.SuccessGame);
		Assert.Equal(Vector3.zero, ChangeWaterColor.Instance.transform.localPosition);
		Assert.Equal(new Vector3(0f, 0f, 3f), Player.Instance.cube.position);
		Assert.Equal(Cubes.allWork, Cubes.colorWork.childCount);
		Wait(1.1f);
		Assert.True(Shown("RunIngLayer(Clone)"));

		Hud.GameOver();
		Frame();
		UI.ShowLayer(LayerId.ResultLayer);
		Assert.True(Result.scusses.activeSelf);
		Wait(0.5f);
		Assert.Equal(-131f, Result._Lv_pos.localPosition.x, 3);
		Assert.Equal(Vector3.one, Result.Lv_shows[2].transform.localScale);
		Click("NextPassBtn");
		Assert.Equal(2, AppData.Instance.lvId);
		Wait(1.1f);
		Assert.True(Shown("RunIngLayer(Clone)"));

		AppData.Instance.lvId = 0;
		ShowResult(0f);
		Click("BackMainBtn");
		Assert.Equal(2, AppData.Instance.lvId);
		Assert.True(Shown("MainLayer"));
		Assert.True(UI.diamondInfo.activeSelf);
		Assert.False(Result.BackMainBtn.enabled);
		Assert.Equal(0, Cubes.colorWork.childCount + Cubes.noMoveCubeParent.childCount);
	}

	[Fact]
	public void CoinsFlyToTheCounterAndCount()
	{
		ToRound();
		Pool_Comp pool = Active<Pool_Comp>().Single(p => p.name == "pool_Coin");
		Assert.Equal(50, pool.GetComponentsInChildren<CoinItem>(true).Length);
		Vector3 target = Hud.coinPos.position;
		CoinPool._instance.Create(new Vector3(1f, 2f, 3f));
		CoinPool._instance.Create(new Vector3(1f, 2f, 3f), false, false);
		CoinItem coin = Active<CoinItem>().First();
		Vector3 start = coin.transform.position;
		Wait(0.95f);
		Assert.True(Vector3.Distance(coin.transform.position, target) < Vector3.Distance(start, target) / 20f);
		Wait(0.15f);
		Assert.True(Hud.coinPos.localScale.x > 1f);
		Wait(0.3f);
		Assert.Equal(Vector3.one, Hud.coinPos.localScale);
		Assert.Equal(1, UI.getCoinNum);
		Assert.Equal("1", Hud.getCoinNum.text);
		Assert.Empty(Active<CoinItem>());
		Assert.Equal(50, pool.GetComponentsInChildren<CoinItem>(true).Length);
		Wait(0.5f);
		Assert.Equal(1f, coin.transform.rotation.w, 3);
	}

	[Fact]
	public void CoinTotalIsShownAndKeptInAppData()
	{
		ToMenu();
		UI.ChangeCoinNum(1000);
		Assert.Equal("1000", UI._coinNumShow.text);
		UI.ChangeCoinNum(1);
		Assert.Equal("1.0K", UI._coinNumShow.text);
		UI.ChangeCoinNum(499);
		Assert.Equal("1.5K", UI._coinNumShow.text);
		Assert.Equal("1.5K", UI._resultCoinNum.text);
		Assert.Equal(1500, AppData.Instance.coinNum);
		UI.coinNum = 42;
		UI.gameObject.SetActive(false);
		Assert.Equal(42, AppData.Instance.coinNum);
		AppData.Instance.coinNum = 7;
		UI.gameObject.SetActive(true);
		Assert.Equal(7, UI.coinNum);
	}

	[Fact]
	public void CubeTakesItsColourFallsAndLeavesItsFloor()
	{
		ToMenu();
		Click("StartBtn");
		CubeItem cube = Cubes.mCubeItemList[2].cubrItem[3];
		Assert.Equal("23", cube.name);
		Assert.Equal(AppData.Instance.heiseBlood, cube.mHeiseBlood);
		cube.ChangeColor(3);
		Assert.Equal(PhysicsLayer.LayerId.Lv, cube.gameObject.layer);
		Assert.Equal(PhysicsLayer.LayerId.Lv1, cube.cubeObj.gameObject.layer);
		Assert.Same(Cubes.materialList[3], cube.cubeObj0.GetComponent<Renderer>().material);
		cube.colorId = 4;
		cube.ChangeColor(0, true);
		Assert.Equal(PhysicsLayer.LayerId.Huang, cube.cubeObj0.layer);
		Wait(0.5f);
		Assert.Same(Cubes.colorWork, cube.transform.parent);
		Wait(0.5f);
		Assert.Same(Cubes.noMoveCubeParent, cube.transform.parent);
		Assert.Equal("1", Cubes.floorText.text);
		Assert.DoesNotContain(cube, Cubes.mCubeItemList[2].cubrItem);
	}

	[Fact]
	public void CubeGivesCoinsOnlyDuringTheReviveCountdownAndBurstsWithout()
	{
		ToRound();
		Said();
		CubeItem cube = Cubes.mCubeItemList[1].cubrItem[0];
		cube.restore();
		Assert.DoesNotContain(cube, Cubes.mCubeItemList[1].cubrItem);
		Assert.Empty(Active<CoinItem>());
		Player.Instance.countDownBool = true;
		Cubes.mCubeItemList[1].cubrItem[0].restore();
		Assert.Contains("sound: Coin", Said());
		Assert.Equal(6, Active<CoinItem>().Length);
		Wait(1.5f);
		Assert.Equal(3, UI.getCoinNum);

		CubeItem burst = Cubes.mCubeItemList[3].cubrItem[0];
		Vector3 start = burst.transform.position;
		burst.boolMove = true;
		Wait(99f / 60f);
		Assert.True(burst.gameObject.activeSelf);
		Assert.True(Vector3.Distance(start, burst.transform.position) > 1f);
		Frame();
		Assert.False(burst.gameObject.activeSelf);
		Assert.DoesNotContain("sound: Coin", Said());
	}

	[Fact]
	public void BlackBrickShiftsFlashesAndBreaks()
	{
		ToMenu();
		Click("StartBtn");
		CubeItem cube = Cubes.mCubeItemList[0].cubrItem[0];
		float x = cube.cubeObj0.transform.position.x;
		cube.HieSeMove(true);
		Assert.Equal("hit", cube.cubeObj0.GetComponent<Renderer>().material.name);
		Wait(0.3f);
		Assert.InRange(cube.cubeObj0.transform.position.x - x, 0.45f, 0.56f);
		Assert.Equal(2, cube.mHeiseBlood);
		cube.HieSeMove(false);
		Assert.True(cube.gameObject.activeSelf);
		cube.HieSeMove(false);
		Assert.False(cube.gameObject.activeSelf);
		HitItem bomb = Active<HitItem>().Single();
		Assert.Same(Cubes.materialList[cube.colorId], bomb.GetComponent<Renderer>().material);
		Wait(1.1f);
		Assert.Empty(Active<HitItem>());
	}

	[Fact]
	public void MatchingCornersClearTheNeighbourAndTheGroundStopsAFall()
	{
		ToMenu();
		Click("StartBtn");
		CubeItem a = Cubes.mCubeItemList[0].cubrItem[0], b = Cubes.mCubeItemList[0].cubrItem[1];
		a.ChangeColor(2);
		b.ChangeColor(2);
		Wait(0.1f);
		Assert.True(b.gameObject.activeSelf);
		foreach (CubeObj corner in a.GetComponentsInChildren<CubeObj>()) corner.testing = true;
		Wait(0.1f);
		Assert.False(b.gameObject.activeSelf);
		Assert.True(a.gameObject.activeSelf);
		Assert.True(Cubes.count > 0);
		Assert.NotEmpty(Active<HitItem>());
		Assert.Contains(b.GetComponentsInChildren<CubeObj>(true), c => !c.gameObject.activeSelf);

		int counted = Cubes.count;
		CubeItem falling = Cubes.mCubeItemList[0].cubrItem[5];
		falling.ChangeColor(0, true);
		Wait(0.6f);
		Assert.True(falling.ground);
		Assert.Same(Cubes.noMoveCubeParent, falling.transform.parent);
		Assert.Equal(counted, Cubes.count);
	}

	[Fact]
	public void WaterTakesANewColourOnlyWhenAsked()
	{
		ToMenu();
		ChangeWaterColor water = ChangeWaterColor.Instance;
		int id = water.id1;
		Assert.NotEqual(0, id);
		Assert.Equal(new[] { water.materialList[id] }, water.materialList.Where(w => w.activeSelf));
		Assert.Equal(water.waterColorList[id], Cubes.floorText.color);
		Assert.Equal(water.waterColorList[id], Cubes.fText.color);
		Assert.Equal(water.fogColorList[id], RenderSettings.fogColor);
		Assert.Equal(water.fogColorList[id], Player.Instance.cubeWaterCamera.backgroundColor);
		Assert.All(Stone.Instance.stoneList, s => Assert.Same(Stone.Instance.materialList[id], s.material));
		water.ChangeColor();
		Frame();
		Assert.Equal(id, water.id1);
		for (int i = 0; i < 20; i++)
		{
			water.changeColor = true;
			water.ChangeColor();
			Frame();
			Assert.NotEqual(id, water.id1);
			Assert.False(water.changeColor);
			id = water.id1;
		}
		water.ChangePoint(false);
		Transform end = Player.Instance.hangMu.endPoint;
		Assert.Equal(new Vector3(end.position.x, 0f, end.position.z), water.transform.position);
		water.ChangePoint(true);
		Assert.Equal(Vector3.zero, water.transform.localPosition);
	}

	[Fact]
	public void CameraShakesThreeTimesThenSettles()
	{
		ToMenu();
		Transform cam = CameraMove._instance.transform;
		Vector3 rest = cam.localPosition;
		CameraMove._instance.SetShake();
		var seen = new List<Vector3>();
		for (int i = 0; i < 5; i++)
		{
			Frame();
			seen.Add(cam.localPosition);
		}
		Assert.All(seen.Take(3), p => Assert.NotEqual(rest, p));
		Assert.All(seen.Take(3), p => Assert.Equal(p.x - rest.x, p.y - rest.y, 4));
		Assert.Equal(rest, seen[3]);
		Assert.Equal(rest, seen[4]);
		cam.localPosition = Vector3.one;
		CameraMove._instance.Init();
		Assert.Equal(Player.Instance.mainCameraV3, cam.localPosition);
	}
}
