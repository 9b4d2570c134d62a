/*
 * Coin unit that CoinPool takes from and returns to its pool; all of its lifecycle hooks here are
 * empty.
 */
using UnityEngine;
using AndrewBox.Pool;
using AndrewBox.Util;
using AndrewBox.EditorTools;

public class CoinItem : Pooled_BehaviorUnit {


	protected override void OnInitFirst()
	{

	}

	protected override void OnInitSecond()
	{
	}
	
	protected override void OnUpdate()
	{
	}

	private void FixedUpdate()
	{
	}
}
