/*
 * Unity property attribute that marks a field and carries no data of its own.
 */
using UnityEngine;

namespace Alsanor.HiddenGame.Model {
    public class CheckIfEpisodeSettingEqualAttribute : PropertyAttribute {
        public CheckIfEpisodeSettingEqualAttribute() { }
    }
}
