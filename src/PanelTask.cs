/*
 * Displays one task's name, icon and type icon. The name label is optional and checked for null
 * everywhere, while both images must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.UguiExtensions.SpriteLibrary;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Localization;

public class PanelTask : MonoBehaviour
{

	[SerializeField] private Text _labelName;

	[SerializeField] private Image _imageTaskIcon;

	[SerializeField] private Image _imageTaskTypeIcon;

	[SerializeField] private SpriteLibrary _spriteLib;

	public void Show(ITask task)
	{
		if (_labelName != null)
		{
			_labelName.text = Localization.GetText(task.NameKey);
			_labelName.enabled = true;
		}

		// Prefers the task's own icon sprite, falling back to its item's sprite.
		_imageTaskIcon.sprite = task.Icon != null ? task.Icon.Sprite : task.Item.Sprite;
		// The type icon is looked up in the sprite library by name.
		_imageTaskTypeIcon.sprite = _spriteLib[task.TypeIconName];
	}

	public void Enable(bool enable)
	{

		if (_labelName != null)
		{
			_labelName.enabled = enable;
		}

		_imageTaskIcon.enabled = enable;
		_imageTaskTypeIcon.enabled = enable;
	}

	/// <summary>
	/// When active is true, it shows the label and type icon and hides the task icon; when false,
	/// the reverse.
	/// </summary>
	public void PrepareForAnim(bool active)
	{

		if (_labelName != null)
		{
			_labelName.gameObject.SetActive(active);
		}
		_imageTaskIcon.gameObject.SetActive(!active);
		_imageTaskTypeIcon.gameObject.SetActive(active);
	}

}
