/*
 * Holds one dialogue line: up to four speaker slots with an active index, a choice type, an effect
 * and an optional option filter.
 */
using System.Xml.Serialization;
using System;
using LitJson;
using System.Linq;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class DialogueLine
	{
		public DialogueLine()
		{
			// Fixed four slots; unused slots stay null and NumSpeakers counts only filled ones.
			Speakers = new Speaker[4];
		}

		public DialogueLine.ChoiceType Choice {get; set;}
		
		public Speaker[] Speakers;
		public DialogueEffect playEffect = DialogueEffect.None;
		
		private string _showOnlyInCaseOfOption;
		public string ShowOnlyInCaseOfOption 
		{
			get { return _showOnlyInCaseOfOption; }
			// Same normalization as cutscene ids: spaces removed and lowercased, null kept.
			set { _showOnlyInCaseOfOption = value != null ? value.Replace(" ",string.Empty).ToLower() : value; }
		}
		
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) )]		
		public Speaker ActiveSpeaker 
		{ 
			get 
			{ 
				// A negative index means no active speaker; an index of 4 or more throws
				// IndexOutOfRangeException.
				if (ActiveSpeakerIndex < 0)
					return null;
				return Speakers[ActiveSpeakerIndex]; 
			}
		}
		
		public int ActiveSpeakerIndex{ get; set; }
		
		// Only for achievements
		public string Clue;

		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public int NumSpeakers
		{
			get { return Speakers.Where(s => s != null).Count(); }
		}
		
		public enum ChoiceType
		{
			None = 0,
			DiplomaticVsForceful = 1
		};
	}
}
