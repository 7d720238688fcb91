/*
 * Shows a UI Text one character at a time. The current text is translated through
 * Config.getLanFoStr and then cleared. A repeating action appends one character every 0.03
 * seconds, so ten characters take about 0.3 seconds. When all characters are shown, it stops and
 * notifies the optional delegate. Each call first stops earlier actions, restarting from the
 * beginning.
 */
using UnityEngine;

public class ShowTextWordByWord : CC3Node {

	private char[] words;

	private int index;

	private IShowTextWordByWordFinishDele dele;

	public void showWordByWord()
    {
		this.showWordByWord(null);
    }

	public void showWordByWord(IShowTextWordByWordFinishDele dele_L) {
		this.dele = dele_L;
		this.index = 0;
		this.stopAllActions();
		this.words = Config.getLanFoStr(GetComponent<UnityEngine.UI.Text>().text).ToCharArray();
		GetComponent<UnityEngine.UI.Text>().text = string.Empty;
		this.runAction(CCSequence.actions(
				CCCallFunc.act(this, "addOneWord"),
				CCDelayTime.actionWithDuration(0.03f)
				).repeatForever());
	}

	public void addOneWord() {
		if (this.index >= this.words.Length) {
			this.stopAllActions();
			if (!JWExtensions.isNull(dele)) {
				dele.wordShowFinish();
			}
			return;
		}
		GetComponent<UnityEngine.UI.Text>().text = GetComponent<UnityEngine.UI.Text>().text + this.words[this.index];
		this.index += 1;
	}
}
