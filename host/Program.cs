// The start program: builds the scenes and prefabs Unity would load, with the values an inspector would hold,
// drives the frame loop and reads commands (wait SECONDS, click BUTTON), printing the screen after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Enums;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Parent for every prefab template; Build creates it inactive, and templates are copied from
	/// under it rather than used in the scene.
	/// </summary>
	static Transform _prefabs;

	public static void Main()
	{
		Build();
		// Reads commands until input ends, when ReadLine returns null, and prints the whole screen
		// after each command, including unknown ones.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Command(line);
			Console.Write(Screen());
		}
	}

	public static void Command(string line)
	{
		// Splitting into at most two parts keeps everything after the first space as the argument,
		// so "click Start Btn" passes "Start Btn"; a blank line gives one empty word and falls
		// through to the usage text.
		string[] words = line.Trim().Split(' ', 2);
		// InvariantCulture makes "0.5" parse with a dot on any locale; a missing or non-numeric
		// argument also prints the usage text.
		if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
		else if (words[0] == "click" && words.Length == 2) Click(words[1]);
		else Console.WriteLine("commands: wait SECONDS | click BUTTON");
	}

	public static void Wait(float seconds)
	{
		// Steps the engine round(seconds / step) times; for example, a step of 0.02 with "wait 1"
		// gives 50 steps. Math.Round rounds halves to even, and a negative time or one under half
		// a step runs no step.
		for (int i = 0; i < Math.Round(seconds / Engine.step); i++) Engine.Step();
	}

	public static void Click(string name)
	{
		// Takes the first enabled button whose name matches exactly; with duplicate names, the
		// first one found wins.
		Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled);
		// The message depends on what Click returns, so a refused click prints the same line as a
		// missing button.
		Console.WriteLine(button != null && button.Click() ? "click " + name : "no active button " + name);
	}

	/// <summary>The layers and dialogs shown, then the active texts, bars and image fills.</summary>
	public static string Screen()
	{
		// Layer and dialog names come first, then one line per text, slider and image found.
		var s = new StringBuilder();
		s.AppendLine("layer: " + Names<BaseLayer>() + " | dialogs: " + Names<BaseDlg>());
		foreach (Text t in Object.FindObjectsOfType<Text>()) s.AppendLine("  " + t.name + ": " + t.text);
		// Values print with at most two decimals: 0.456 prints as "0.46" and 1 as "1".
		foreach (Slider b in Object.FindObjectsOfType<Slider>()) s.AppendLine("  " + b.name + " = " + b.value.ToString("0.##", CultureInfo.InvariantCulture));
		foreach (Image i in Object.FindObjectsOfType<Image>()) s.AppendLine("  " + i.name + " fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
		return s.ToString();
	}

	/// <summary>
	/// Joins the names with commas, giving an empty string when none are found.
	/// </summary>
	static string Names<T>() where T : Component => string.Join(", ", Object.FindObjectsOfType<T>().Select(c => c.name));

	/// <summary>The Main scene, the prefabs under Resources and the Game scene that the splash loads.</summary>
	public static void Build()
	{
		// The engine is reset first; then fresh AppData and ResourceManager replace the instances
		// made by their static initialisers, so each Build starts from empty data.
		Engine.Reset();
		AppData.Instance = new AppData();
		ResourceManager.Instance = new ResourceManager();
		_prefabs = Go(null, "Prefabs", false).transform;
		// Registered under its Resources path, so loading that path yields this template.
		Resources.prefabs["Prefabs/UIs/Layers"] = new[] { RunIngLayerPrefab() };
		BaseDlg setDlg = Add<BaseDlg>(_prefabs, "SetDlg");
		setDlg.id = DlgId.DlgSet;
		Resources.prefabs["Prefabs/UIs/Dlgs"] = new[] { setDlg.gameObject };
		// The Game scene is not built here; BuildGame runs only when "Game" is loaded.
		SceneManager.scenes["Game"] = BuildGame;

		// Main stays inactive until the end of Build, so scripts under it wake only after all
		// their fields are wired.
		Transform main = Go(null, "Main", false).transform;
		UIMgr ui = Add<UIMgr>(main, "UIMgr");
		// The dialog prefab's close button is wired here rather than at creation, because it needs
		// the UIMgr made just above.
		Btn(setDlg.transform, "CloseBtn", Call(ui, "DelDlg"));
		Transform layers = Go(main, "Layers").transform;
		// Set writes private fields through reflection.
		Set(ui, "_layerRoot", layers);
		Set(ui, "_dlgRoot", Go(main, "Dlgs").transform);
		ui.diamondInfo = Go(main, "Diamond");
		ui._coinNumShow = Add<Text>(ui.diamondInfo.transform, "CoinNum");

		SplashLayer splash = Layer<SplashLayer>(layers, LayerId.LayerSplash);
		splash.loadSlider = Add<Slider>(splash.transform, "LoadSlider");
		splash.loadSliderText = Add<Text>(splash.transform, "LoadPercent");

		MainLayer menu = Layer<MainLayer>(layers, LayerId.LayerMain);
		// The calls are added in this order: StartGame with false, so the button sound plays, and
		// then UIMgr's StatGame.
		Btn(menu.transform, "StartBtn", Call(menu, "StartGame", false), Call(ui, "StatGame"));
		Btn(menu.transform, "SetBtn", Call(ui, "OpenSetDlg"));

		ResultLayer result = Layer<ResultLayer>(layers, LayerId.ResultLayer);
		Transform r = result.transform;
		ui._resultCoinNum = Add<Text>(r, "ResultCoinNum");
		// Listener buttons hand themselves to OnBtnListener, so one handler can tell them apart.
		result.BackMainBtn = Listener(r, "BackMainBtn", result);
		result.RestartBtn = Listener(r, "RestartBtn", result);
		result.NextPassBtn = Listener(r, "NextPassBtn", result);
		result.TeachBtn = Btn(r, "TeachBtn", Call(result, "ShowTeachUI"));
		result.fireUI = Add<FireUI>(r, "FireUI");
		result.fireUI.lvText = Add<Text>(result.fireUI.transform, "FireLv");
		result.resultSlider = Add<Slider>(r, "ResultSlider");
		result.scusses = Go(r, "Success");
		result.failed = Go(r, "Failed");
		result.image_1 = Go(r, "Arrow");
		result._Lv_pos = Go(r, "LvStrip").transform;
		// The four level slots use the same index across Lv_shows, Lv_T and Lv_boss.
		for (int i = 0; i < 4; i++)
		{
			GameObject show = Go(result._Lv_pos, "LvShow" + i);
			result.Lv_shows.Add(show);
			result.Lv_T.Add(Add<Text>(show.transform, "Lv" + i));
			result.Lv_boss.Add(Go(show.transform, "Boss" + i));
		}
		for (int i = 0; i < 3; i++)
		{
			result.stars.Add(Go(r, "Star" + i));
			result.sliderStars.Add(Go(result.resultSlider.transform, "SliderStar" + i));
		}
		result.num_baiwei = Add<Text>(r, "CoinHundreds");
		result.num_shiwei = Add<Text>(r, "CoinTens");
		result.num_gewei = Add<Text>(r, "CoinOnes");
		result.upTeachUI = Go(r, "UpTeachUI");
		Btn(result.upTeachUI.transform, "UpCloseBtn", Call(result, "CloseTeachBtn"));
		result.TeachUIshow = Go(r, "TeachUI");
		Btn(result.TeachUIshow.transform, "TeachCloseBtn", Call(result, "CloseTeachUI"));

		GameObject managers = Go(main, "Managers");
		// The UI camera and its Camera share the Managers object.
		managers.AddComponent<UICamera>()._UIcamera = managers.AddComponent<Camera>();
		SoundManager sound = managers.AddComponent<SoundManager>();
		sound.audioSource = managers.AddComponent<AudioSource>();
		// One clip per SoundId in enum order, named after the id, so SoundManager.Play's
		// clipList[(int)id] finds the matching clip.
		foreach (SoundId id in Enum.GetValues(typeof(SoundId))) sound.clipList.Add(new AudioClip { name = id.ToString() });
		managers.AddComponent<SDKTool>();
		managers.AddComponent<UserData>();
		managers.AddComponent<ConfigManager>();
		main.gameObject.SetActive(true);
	}

	/// <summary>
	/// Builds the running-layer template under the prefab root and returns its GameObject for the
	/// Layers path.
	/// </summary>
	static GameObject RunIngLayerPrefab()
	{
		RunIngLayer run = Add<RunIngLayer>(_prefabs, "RunIngLayer");
		Transform t = run.transform;
		run.id = LayerId.LayerRunIng;
		run.TeachObj = Go(t, "TeachObj");
		run.teachT = Go(run.TeachObj.transform, "Hand").transform;
		run.pos = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			run.pos[i] = Go(t, "TeachPos" + i).transform;
			// Four points at radius 100, turned 90° each about z: i=0 is (100,0,0), 1 is
			// (0,100,0), 2 is (-100,0,0) and 3 is (0,-100,0).
			run.pos[i].localPosition = Quaternion.Euler(0f, 0f, 90f * i) * new Vector3(100f, 0f, 0f);
		}
		run.teachTip = Go(t, "TeachTip");
		run.dian_Pos = Go(t, "DianPos").transform;
		run.getCoinNum = Add<Text>(t, "GetCoinNum");
		run.coinPos = Go(t, "CoinPos").transform;
		// Each tuple is a clip name and its length in seconds.
		run.tipAnima = Anim(t, "TipAnima", ("tipAnima", 1f));
		run.go321 = Anim(t, "Go321", ("Go321", 2.6f));
		run.bg = Go(t, "Bg");
		run.successBG = Go(t, "SuccessBG");
		// Fills the gamgeSliderInfo object that the layer already holds, rather than assigning a
		// new one.
		GamgeSliderInfo bar = run.gamgeSliderInfo;
		bar.infoAnim = Anim(t, "LvBar", ("GamgeSliderInfoIn", 0.3f), ("GamgeSliderInfoOut", 0.3f));
		bar.obj = bar.infoAnim.gameObject;
		bar.imgSlider = Add<Image>(bar.obj.transform, "LvSlider");
		for (int i = 0; i < 3; i++) bar.hangGangList.Add(Go(bar.obj.transform, "HangGang" + i).transform);
		bar.nowLv = Add<Text>(bar.obj.transform, "NowLv");
		bar.nextLv = Add<Text>(bar.obj.transform, "NextLv");
		run.tipsAnim = Anim(t, "Tips", ("TipsAnimBossIn", 2f), ("TipsAnimIn", 1f));
		// The tips animation starts hidden.
		run.tipsAnim.gameObject.SetActive(false);
		run.tipsBg = Add<Image>(run.tipsAnim.transform, "TipsBg");
		run.tipsImg = Add<Image>(run.tipsAnim.transform, "TipsImg");
		for (int i = 0; i < 5; i++) run.tipsSpriteBG.Add(new Sprite { name = "TipsBg" + i });
		for (int i = 0; i < 4; i++) run.tipsSpriteList.Add(new Sprite { name = "Tips" + i });
		run.fuhuoAnim = Anim(run.bg.transform, "Revive", ("TipsAnimOut", 0.5f));
		run.againNumAnim = Anim(run.bg.transform, "AgainNum", ("AgainNumAnim", 1f));
		run.countDownText = Add<Text>(run.againNumAnim.transform, "CountDown");
		// The again button passes itself to the layer's OnBtnListener, and its Animation is added
		// to that same object.
		run.againBtn = Listener(run.bg.transform, "AgainBtn", run).gameObject;
		run.againBtnAnim = run.againBtn.AddComponent<Animation>();
		BossSliderInfo boss = run.bossSliderInfo;
		boss.bossSliderAnim = Anim(t, "BossBar", ("GamgeSliderInfoIn", 0.3f), ("GamgeSliderInfoOut", 0.3f));
		boss.obj = boss.bossSliderAnim.gameObject;
		// The boss bar starts hidden.
		boss.obj.SetActive(false);
		boss.bossSlider = Add<Image>(boss.obj.transform, "BossSlider");
		run.tipsInfo.leftRihtList.Add(Go(t, "LeftTip").transform);
		run.tipsInfo.leftRihtList.Add(Go(t, "RightTip").transform);
		return run.gameObject;
	}

	static void BuildGame()
	{
		// The Game root stays inactive until everything under it is wired.
		Transform game = Go(null, "Game", false).transform;
		Player player = Add<Player>(game, "Player");
		// The main camera is placed at this position further down.
		player.mainCameraV3 = new Vector3(0f, 4f, -12f);
		player.cubeWaterCamera = Add<Camera>(game, "WaterCamera");
		player.hangMu = Add<HangMu>(game, "HangMu");
		player.hangMu.endPoint = Go(player.hangMu.transform, "EndPoint").transform;
		player.hangMu.endPoint.localPosition = new Vector3(2f, 5f, 40f);
		player.cube = Go(game, "PlayerCube").transform;
		player.playerObj = Go(player.transform, "PlayerObj");
		player.playerObj.transform.localPosition = new Vector3(0f, 0f, -20f);
		player.playerObj.AddComponent<BoxCollider>();
		for (int i = 0; i < 2; i++) player.playerEffects.weiQiList.Add(Go(player.transform, "WeiQi" + i));
		PlayerTrigger trigger = Add<PlayerTrigger>(player.transform, "PlayerTrigger");
		trigger.hitChangeColor = Flash(trigger.gameObject);
		trigger.zhaozi = Go(trigger.transform, "Shield", false);
		trigger.particle = Go(trigger.transform, "LvParticle");
		trigger.roundNum = Go(trigger.transform, "RoundNum");

		Camera cam = Add<Camera>(game, "MainCamera");
		cam.transform.localPosition = player.mainCameraV3;
		cam.gameObject.AddComponent<CameraMove>();

		ChangeWaterColor water = Add<ChangeWaterColor>(game, "Water");
		Stone stone = Add<Stone>(game, "Stones");
		// Five water entries: i=0 gives water colour (0, 0.4, 0.8) and i=4 gives (0.8, 0.4, 0.8);
		// stone materials use the same index, matching Stone.ChangeStone's lookup by the water's
		// id1.
		for (int i = 0; i < 5; i++)
		{
			water.waterColorList.Add(new Color(0.2f * i, 0.4f, 0.8f));
			water.fogColorList.Add(new Color(0.2f * i, 0.5f, 0.6f));
			water.materialList.Add(Go(water.transform, "Water" + i));
			stone.materialList.Add(new Material { name = "stone" + i });
		}
		for (int i = 0; i < 2; i++) stone.stoneList.Add(Add<Renderer>(stone.transform, "Stone" + i));

		CubePool cubes = Add<CubePool>(game, "CubePool");
		cubes.transform.localPosition = new Vector3(0f, 0f, 3f);
		cubes.colorWork = Go(cubes.transform, "ColorWork").transform;
		cubes.noMoveCubeParent = Go(cubes.transform, "NoMoveCube").transform;
		cubes.floorText = Add<Text>(cubes.transform, "FloorText");
		cubes.fText = Add<Text>(cubes.transform, "FText");
		// The order black, blue, pink, green, yellow, white fills material indexes 0 to 5 in
		// CubePool.
		foreach (string c in new[] { "black", "blue", "pink", "green", "yellow", "white" }) cubes.materialList.Add(new Material { name = c });
		GameObject ground = Go(cubes.transform, "Ground");
		// The ground goes on layer NoShow (20).
		ground.layer = PhysicsLayer.LayerId.NoShow;
		ground.transform.localPosition = new Vector3(0f, -2f, 0f);
		// A flat 10 by 10 box sits 2 units below the pool.
		ground.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
		cubes.cubePrefab = CubePrefab();

		CoinPool coins = Add<CoinPool>(game, "CoinPool");
		// The coin template sits under the prefab root, not in the Game scene.
		coins.coinPrefab = Add<CoinItem>(_prefabs, "Coin").gameObject;
		coins.MainCamera = cam;
		HitPool hits = Add<HitPool>(game, "HitPool");
		GameObject bomb = Go(_prefabs, "Bomb");
		bomb.AddComponent<Renderer>();
		bomb.AddComponent<HitItem>();
		// The bomb lands at index 0, which is EffectsId.Bomb; it carries a Renderer because
		// HitPool.Create sets that renderer's material.
		hits.effectList.Add(bomb);
		UIPool uiPool = Add<UIPool>(game, "UIPool");
		// List order sets the UIPool slots 0 to 3 used by Create and Restore.
		foreach (string n in new[] { "UpAnima", "Dian", "PraiseL", "PraiseR" }) uiPool.prefabList.Add(Add<UIItem>(_prefabs, n).gameObject);
		Add<SelfDestruction>(game, "SelfDestruction");
		game.gameObject.SetActive(true);
	}

	/// <summary>CubeItem > cubeObj0 (body, renderer, box) > four CubeObj corners with small boxes.</summary>
	static GameObject CubePrefab()
	{
		CubeItem cube = Add<CubeItem>(_prefabs, "CubeItem");
		cube.cubeObj0 = Go(cube.transform, "cubeObj0");
		cube.cubeRigidbody = cube.cubeObj0.AddComponent<Rigidbody>();
		cube.cubeObj0.AddComponent<BoxCollider>();
		cube.hitChangeColor = Flash(cube.cubeObj0);
		for (int i = 0; i < 4; i++)
		{
			CubeObj corner = Add<CubeObj>(cube.cubeObj0.transform, "CubeObj" + i);
			// Corner positions: i=0 is (-0.5,-0.5), 1 is (0.5,-0.5), 2 is (-0.5,0.5) and 3 is
			// (0.5,0.5).
			corner.transform.localPosition = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, i < 2 ? -0.5f : 0.5f, 0f);
			corner.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
			corner.cuneItem = cube.gameObject;
			// Only the first corner is kept as the cube's cubeObj.
			if (i == 0) cube.cubeObj = corner;
		}
		return cube.gameObject;
	}

	static GameObject Go(Transform parent, string name, bool active = true)
	{
		var g = new GameObject(name);
		// Passing false keeps the local position; a null parent puts the object at the scene root.
		g.transform.SetParent(parent, false);
		g.SetActive(active);
		return g;
	}

	static T Add<T>(Transform parent, string name, bool active = true) where T : Component => Go(parent, name, active).AddComponent<T>();

	static T Layer<T>(Transform layers, LayerId id) where T : BaseLayer
	{
		// Named after the layer type and created inactive; it is shown through OnShow.
		T layer = Add<T>(layers, typeof(T).Name, false);
		layer.id = id;
		return layer;
	}

	/// <summary>
	/// Records a target, a method name and an optional argument for a button's onClick list.
	/// </summary>
	static PersistentCall Call(Object target, string method, object argument = null) =>
		new PersistentCall { target = target, method = method, argument = argument };

	static Button Btn(Transform parent, string name, params PersistentCall[] calls)
	{
		Button b = Add<Button>(parent, name);
		// Calls are added in the order given.
		b.onClick.AddRange(calls);
		return b;
	}

	/// <summary>A button whose click calls target.OnBtnListener with the button itself.</summary>
	static Button Listener(Transform parent, string name, Object target)
	{
		Button b = Btn(parent, name);
		b.onClick.Add(Call(target, "OnBtnListener", b.gameObject));
		return b;
	}

	static Animation Anim(Transform parent, string name, params (string clip, float length)[] clips)
	{
		Animation a = Add<Animation>(parent, name);
		// Each clip gets its name and length in seconds.
		foreach ((string clip, float length) in clips) a.clips.Add(new AnimationClip { name = clip, length = length });
		return a;
	}

	static HitChangeColor Flash(GameObject g)
	{
		// The renderer is added on the same object, and a new hit material is created each time.
		HitChangeColor flash = g.AddComponent<HitChangeColor>();
		flash.mRenderer = g.AddComponent<Renderer>();
		flash.hitMaterial = new Material { name = "hit" };
		return flash;
	}

	static void Set(object o, string field, object value) =>
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
}
