/*
 * Groups an Image, a Text label and a Reward set in the Inspector. It has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Player.Setting;

public class LabelSprite : MonoBehaviour {

	public Image Image;
	public Text Label;

	public Reward Reward;
}
