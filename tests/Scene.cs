using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game in the scene the start program builds and keeps what it prints.</summary>
public abstract class Scene
{
	readonly StringWriter _out = new StringWriter();

	protected Scene()
	{
		Console.SetOut(_out);
		Program.Build();
	}

	protected static UIMgr UI => UIMgr.Instance;
	protected static CubePool Cubes => CubePool._instance;
	protected static RunIngLayer Hud => RunIngLayer._instance;
	protected static ResultLayer Result => UI.GetLayer<ResultLayer>(Enums.LayerId.ResultLayer);
	protected static void Wait(float seconds) => Program.Wait(seconds);
	protected static void Frame() => Engine.Step();
	protected static void Click(string button) => Program.Click(button);

	/// <summary>What was printed since the last call.</summary>
	protected string Said()
	{
		string s = _out.ToString();
		_out.GetStringBuilder().Clear();
		return s;
	}

	/// <summary>Past the splash, on the main layer with the Game scene loaded.</summary>
	protected static void ToMenu() => Wait(1.2f);

	/// <summary>A round started from the main layer: the HUD shown and the take-off played.</summary>
	protected static void ToRound()
	{
		ToMenu();
		Click("StartBtn");
		Wait(1.6f);
	}

	protected static void ShowResult(float sliderValue)
	{
		UI.sliderValue = sliderValue;
		UI.ShowLayer(Enums.LayerId.ResultLayer);
	}

	protected static bool Shown(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
	protected static T[] Active<T>() where T : Component => Object.FindObjectsOfType<T>();
}
