/*
 * Property attribute holding a regex pattern and an explanation text for the field it marks.
 */
using UnityEngine;

namespace Alsanor.HiddenGame.Model {
	public class RegexAttribute : PropertyAttribute {
		
		public string Regex;
		
		public string Explanation;
		
		public RegexAttribute(string regex, string explanation) {
			this.Regex = regex;
			this.Explanation = explanation;


		}
		
		
	}
}
