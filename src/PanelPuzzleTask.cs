/*
 * Fills a task panel with the task's own sprite as its icon and a type icon looked up by name in
 * the sprite library.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Player.Setting;

using Alsanor.UguiExtensions.SpriteLibrary;

public class PanelPuzzleTask : MonoBehaviour
{
    [SerializeField]
    private Image _imageTaskIcon;

    [SerializeField]
    private Image _imageTaskTypeIcon;

    [SerializeField]
    private SpriteLibrary _spriteLib;

    public void Show(ITask task)
    {
        _imageTaskIcon.sprite = task.Sprite;
        // The type icon comes from the library by the task's icon name, not from the task itself.
        _imageTaskTypeIcon.sprite = _spriteLib[task.TypeIconName];
    }
}
