/*
 * Ids for sounds, layers, dialogs and effects; SoundId and EffectsId values index lists directly.
 */
namespace Enums
{
	public enum SoundId { Btn, TakeOff, Coin, Star, UiOut, countDown, VO_3, VO_2, VO_Go }
	public enum LayerId { LayerNone, LayerSplash, LayerMain, LayerRunIng, ResultLayer }
	public enum DlgId { DlgNone, DlgSet }
	public enum EffectsId { Bomb }
}
