/*
 * Hides the unlock label and the whole panel, whatever unlock flags are passed to UpdateUnlocks.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Constants;

public class UnlockPanel : MonoBehaviour
{
    [SerializeField] private Image _firstChallengeImage;
    [SerializeField] private Image _secondChallengeImage;
    [SerializeField] private Image _masteryImage;
    [SerializeField] private Text _unlockLabel;

    /// <summary>
    /// The four flags are not read; each call only hides the label and the panel.
    /// </summary>
    public void UpdateUnlocks(bool finishedEpisode, bool didFirstChallenge, bool didSecondChallenge, bool didMastery)
    {
        _unlockLabel.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
