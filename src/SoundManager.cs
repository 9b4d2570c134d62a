/*
 * Plays a one-shot clip from clipList chosen by SoundId's numeric value, so the list must follow
 * enum order.
 */
using System.Collections.Generic;
using Enums;
using UnityEngine;

/// <summary>
/// 音效
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
	[Header("音效, 按SoundId排列")]
	public List<AudioClip> clipList;
	[Header("播放器")]
	public AudioSource audioSource;

	public void Play(SoundId id)
	{
		audioSource.PlayOneShot(clipList[(int)id]);
	}
}
