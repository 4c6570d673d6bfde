using System;
using System.Xml.Serialization;
using LitJson;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	/// <summary>
	/// NOTE MoodType is used for ordering of Speaker objects in Dialogue.cs! Do NOT CHANGE IT!
	/// </summary>
	public class Speaker
	{
		public Speaker ()
		{
		}
		
		private string _id;
		public string Id 
		{
			get { return _id; }
			// Lowercased and trimmed, so ids compare regardless of case and padding.
			set { _id = value != null ? value.ToLower().Trim() : value; }
		}
		
		public MoodType Mood { get; set; }
		
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) )]		
		public bool showBack { get; set; }
		
		public override string ToString()
		{
			return "[Speaker: Id="+Id+"]";
		}
		/// <summary>
		/// Values are fixed because dialogue ordering relies on them.
		/// </summary>
		public enum MoodType {Normal=0, Happy=1, Angry=2, Shocked=3, Sad=4};
	}
}
