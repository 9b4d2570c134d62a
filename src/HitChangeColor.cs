/*
 * Swaps a renderer between its own material and a hit material; each ChangeBool call flips the
 * state.
 */
using UnityEngine;

/// <summary>
/// 受击闪烁
/// </summary>
public class HitChangeColor : MonoBehaviour
{
	[Header("渲染器")]
	public Renderer mRenderer;
	[Header("受击材质")]
	public Material hitMaterial;

	private Material _material;
	private bool _hit;

	public void ChangeBool()
	{
		if (!_hit)
		{
			// The normal material is saved only when entering the hit state, so the next call can
			// put it back.
			_material = mRenderer.material;
		}
		_hit = !_hit;
		mRenderer.material = _hit ? hitMaterial : _material;
	}
}
