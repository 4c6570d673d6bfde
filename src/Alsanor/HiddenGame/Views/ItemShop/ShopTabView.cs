/*
 * A tab with selected and unselected panels that share one label. Clicking an unselected tab
 * raises TabClickedSignal, while the selection itself changes only from outside through Selected.
 */
using System.Linq;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.UguiExtensions.Localization;

namespace Alsanor.HiddenGame.Views.ItemShop
{
	public class ShopTabView : ALocalizableComponent
	{
		[SerializeField]
		private Image _selectedPanel;

		[SerializeField]
		private Image _unselectedPanel;

		[SerializeField]
		private bool _selected;

		private string _label;

		public Signal TabClickedSignal = new Signal();

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
				_selectedPanel.gameObject.SetActive(_selected);
				_unselectedPanel.gameObject.SetActive(!_selected);
			}
		}

		public override string Text
		{
			get
			{
				return _label;
			}
			set
			{
				_label = value;
				// Writes into the first Text under each panel, searching inactive children too,
				// since one of the two panels is hidden.
				_selectedPanel.GetComponentsInChildren<Text>(true).First().text = _label;
				_unselectedPanel.GetComponentsInChildren<Text>(true).First().text = _label;
			}
		}

		public void Start()
		{
			// Applies the serialized state so panel visibility matches it at start.
			Selected = _selected;
			GetComponent<PointerListener>().onClick.AddListener(HandleOnClick);
		}

		private void HandleOnClick(PointerListener listener)
		{
			if (!_selected)
			{
				TabClickedSignal.Dispatch();
			}
		}
	}
}
