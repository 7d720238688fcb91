/*
 * Loops forever: fade in, hold for showTime, fade out, hold for hideTime. The defaults give 0.5 +
 * 0.3 + 0.5 + 0.1 = 1.4 s per cycle. The values are read once, in Start.
 */
using UnityEngine;

public class spriteFadeInAndOut : MonoBehaviour
{
	public float fadeTime = 0.5f;
	public float hideTime = 0.1f;
	public float showTime = 0.3f;
	private void Start ()
	{
		ZENNEMEXUtils.nodeIt (this.gameObject).runAction (new CCActions[]{
			CCSequence.actions (new object[]
			{
				CCFadeIn.act (this.fadeTime),
				CCDelayTime.actionWithDuration (this.showTime),
				CCFadeOut.act (this.fadeTime),
				CCDelayTime.actionWithDuration (this.hideTime)
			}).repeatForever ()
		});
	}

}
