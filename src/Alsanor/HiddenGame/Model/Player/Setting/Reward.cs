/*
 * Describes a reward as a player item type and an amount, with localisation keys derived from the
 * lowered type name. A static table maps some types to validity checks. AllowNegativeValues is set
 * only in code and is excluded from JSON.
 */
using System;
using System.Collections.Generic;

using LitJson;

using Alsanor.HiddenGame.Model.Player.Progress;

using UnityEngine;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
  public class Reward
  {
    private const string LOCAL_PREFIX = "rewardtype.";
    private const string VALUE_SUFFIX = ".value";

    /// <summary>
    /// A default reward is one unit of Energy.
    /// </summary>
    public PlayerItem Type = PlayerItem.Energy;
    public int Value = 1;

    [JsonIgnore]
    public bool AllowNegativeValues;

    /// <summary>
    /// Most listed types need at least 1, and the two refill types need exactly 1; types absent
    /// from the table have no check here.
    /// </summary>
    [JsonIgnore]
    public static readonly Dictionary<PlayerItem, Predicate<int>> ValidationForRewards = new Dictionary<PlayerItem, Predicate<int>>()
    {
      {PlayerItem.Cash, value => value >= 1},
      {PlayerItem.Energy, value => value >= 1},
      {PlayerItem.HintToken, value => value >= 1},
      {PlayerItem.SuperHintToken, value => value >= 1},
      {PlayerItem.FilePart, value => value >= 1},
      {PlayerItem.ConditionalEnergyRefill, value => value == 1},
      {PlayerItem.EnergyRefill, value => value == 1},
    };

    public Reward()
    {
    }


    public Reward(PlayerItem type, int amount)
    {
      Type = type;
      Value = amount;
    }

    public Reward(PlayerItem type, int amount, bool allowNegativeValues)
    {
      Type = type;
      Value = amount;
      AllowNegativeValues = allowNegativeValues;
    }

    [JsonIgnore]
    public string LocaKey
    {
      get
      {
        // E.g. type Cash gives "rewardtype.cash", and ValueLocaKey gives "rewardtype.cash.value".
        return LOCAL_PREFIX + Type.ToString().ToLower();
      }
    }

    [JsonIgnore]
    public string ValueLocaKey
    {
      get
      {
        return LOCAL_PREFIX + Type.ToString().ToLower() + VALUE_SUFFIX;
      }
    }

    public override string ToString()
    {
      return string.Format("[Reward: Type={0}, Value={1}]", Type, Value);
    }
  }
}
