/*
 * Regex property attribute that also carries a Path string next to the pattern and explanation.
 */
using UnityEngine;

namespace Alsanor.HiddenGame.Model {
	public class IdDictatesLocation : RegexAttribute {

		public string Path;

		public IdDictatesLocation(string regex, string explanation, string path) :
			base(regex, explanation) {
			this.Path = path;
		}
	}
}
