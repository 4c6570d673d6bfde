/*
 * Routes ShowGenericPopupSignal to one GenericPopupView. Each popup's mediator receives every
 * dispatch and acts only when its popup's id matches config.id.
 */
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Views.Common;

public class PopupMediator : Mediator
{
	[Inject]
	public ShowGenericPopupSignal ShowGenericPopupSignal { get; set; }

	[Inject]
	public GenericPopupView Popup { get; set; }

	public override void OnRegister()
	{
		base.OnRegister();

		ShowGenericPopupSignal.AddListener(HandleShowGenericPopupListener);
	}

	public override void OnRemove()
	{
		base.OnRemove();

		ShowGenericPopupSignal.RemoveListener(HandleShowGenericPopupListener);
	}

	private void HandleShowGenericPopupListener(bool state, PopupConfig config)
	{
		// Dispatches meant for popups with other ids are ignored here.
		if (Popup.id != config.id) return;

		Popup.Show(state, config);
	}
}
