/*
 * Makes a list of toggle buttons act as tabs bound to an integer setting, where clicking a button
 * stores its index and highlights only that button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ButtonTabController : MonoBehaviour
{
    [SerializeField] List<EffectButtonToggle> buttons;

	public void Init(ReactiveProperty<int> setting) {

		int index = 0;
		foreach (EffectButtonToggle button in buttons) {

			// Copied per pass so each listener keeps its own index.
			int buttonIndex = index;
			button.onClick.AddListener(() => {
				setting.Value = buttonIndex;
				ChangeState(button);
			});
			index++;
		}
		// Highlights the tab for the stored value, which must be a valid index into buttons.
		ChangeState(buttons[setting.Value]);
	}

	void ChangeState(EffectButtonToggle clicked) {
		foreach (EffectButtonToggle button in buttons) {
			button.ChangeContents(false);
		}
		clicked.ChangeContents(true);
	}
}
