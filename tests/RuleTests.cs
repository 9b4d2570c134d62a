/*
 * Drives the game through Scene to check the result screen's stars and boss markers, a black cube
 * landing, and the revive countdown. Each test first waits past the splash, then sets level or
 * slider value before the result layer opens, because the asserts read what that layer shows.
 */
using System.Linq;
using Xunit;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RuleTests : Scene
{
	[Theory]
	[InlineData(0.29f, 0)]
	[InlineData(0.3f, 1)]
	[InlineData(0.49f, 1)]
	[InlineData(0.5f, 2)]
	[InlineData(0.98f, 2)]
	[InlineData(0.99f, 3)]
	public void StarsAtEachThreshold(float progress, int stars)
	{
		ToMenu();
		// Clears earlier output so the star-sound check sees only what the result screen printed.
		Said();
		ShowResult(progress);
		Assert.Equal(stars, Result.stars.Count(s => s.activeSelf));
		Assert.Equal(stars, Result.sliderStars.Count(s => s.activeSelf));
		Assert.Equal(stars > 0, Said().Contains("sound: Star"));
	}

	[Theory]
	[InlineData(5, false, 0)]
	[InlineData(6, false, -1)]
	[InlineData(7, false, 3)]
	[InlineData(8, false, 2)]
	[InlineData(9, false, 1)]
	[InlineData(0, false, -1)]
	[InlineData(1, false, -1)]
	[InlineData(5, true, 1)]
	[InlineData(6, true, 0)]
	[InlineData(7, true, -1)]
	[InlineData(8, true, 3)]
	[InlineData(9, true, 2)]
	[InlineData(1, true, -1)]
	public void BossMarkerByLevelOnAFailAndOnAWin(int level, bool win, int slot)
	{
		ToMenu();
		AppData.Instance.lvId = level;
		// 1f plays a win and 0.5f a fail; level 7 marks slot 3 on a fail and no slot on a win.
		ShowResult(win ? 1f : 0.5f);
		Assert.Equal(win, Result.NextPassBtn.gameObject.activeSelf);
		Assert.Equal(!win, Result.RestartBtn.gameObject.activeSelf);
		// Slot -1 means all four markers are off.
		Assert.Equal(Enumerable.Range(0, 4).Select(i => i == slot), Result.Lv_boss.Select(b => b.activeSelf));
		Assert.Equal(level > 1, Result.image_1.activeSelf);
	}

	[Fact]
	public void ABlackCubeStaysOnItsFloorWhenItLands()
	{
		ToMenu();
		Click("StartBtn");
		CubeItem cube = Cubes.mCubeItemList[4].cubrItem[2];
		cube.colorId = 0;
		cube.ChangeColor(0, true);
		Wait(1f);
		Assert.Same(Cubes.noMoveCubeParent, cube.transform.parent);
		Assert.Contains(cube, Cubes.mCubeItemList[4].cubrItem);
	}

	[Fact]
	public void ReviveCountdownRunsOutIntoTheResultScreen()
	{
		ToRound();
		Said();
		Hud.ShowAgainBtn();
		// At 4.9 seconds the HUD still shows; 0.15 seconds more must reach the result screen.
		Wait(4.9f);
		Assert.True(Shown("RunIngLayer(Clone)"));
		Wait(0.15f);
		Assert.True(Shown("ResultLayer"));
		// Pieces minus one counts occurrences, so exactly five countDown sounds.
		Assert.Equal(5, Said().Split("sound: countDown").Length - 1);
	}
}
