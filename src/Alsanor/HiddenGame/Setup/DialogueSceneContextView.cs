/*
 * Creates and starts the dialogue scene context from this view when it wakes.
 */
namespace Alsanor.HiddenGame.Setup {
	using strange.extensions.context.impl;
	using UnityEngine;

	public class DialogueSceneContextView : ContextView {
		void Awake() {
			this.context = new DialogueSceneContext(this, true);
			this.context.Start();
		}
	}
}
