/*
 * Property attribute that tags a field with a link cardinality, the name of the linked field and a
 * uniqueness flag that defaults to true.
 */
using UnityEngine;

namespace Alsanor.HiddenGame.Model {
	public class LinkAttribute : PropertyAttribute {

		public enum Type {
			OneToOne,
			OneToMany,
			ManyToOne,
			ManyToMany
		}

		public Type LinkType;

		public string Name;
		
		public bool UniqueInList;

		public LinkAttribute(Type linkType, string fieldName, bool uniqueInList = true) {
			LinkType = linkType;
			Name = fieldName;
			UniqueInList = uniqueInList;
		}

	}
}
