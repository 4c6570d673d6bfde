/*
 * Holds one cutscene: an Id normalized for lookup, its timed lines and a task state, and builds
 * per-line localization keys from the Id.
 */
using System;
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.Player;
using LitJson;
using Alsanor.HiddenGame.Util;

namespace Alsanor.HiddenGame.Model.General
{
	/// <summary>
	/// Data object, representing a Cutscene.
	/// </summary>
	public class Cutscene
	{
		public Cutscene ()
		{
			Lines = new List<CutsceneLine>();
		}

		private string _id;
		/// <summary>
		/// Id is JsonIgnored in both directions, so it must be assigned in code; the setter strips
		/// spaces and lowercases, e.g. "Intro Scene" becomes "introscene", and null stays null.
		/// </summary>
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]		
		public string Id
		{
			get { return _id; }
			set { _id = value != null ? value.Replace(" ",string.Empty).ToLower() : value; }
		}
		
		public List<CutsceneLine> Lines { get; set; }

		public string GetLocaKey(int line)
		{
			return String.Format("{0}.{1}", Id, line).ToLower();
		}
		
		public TaskState TaskState { get; set; }
	}
}
