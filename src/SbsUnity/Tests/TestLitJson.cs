/*
 * Round-trip check of the Json wrapper. A Container holding a ChildClass and a ChildClass2 is
 * serialized without and with "@typeInfo" entries and compared with expected strings. The typed
 * form is then deserialized and serialized again without type info. Each mismatch logs the first
 * differing prefix and an error.
 */
#pragma warning disable 219
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SbsUnity.Tests {
	public class TestLitJson : MonoBehaviour {
		BaseClass obj;
		Container container;
		string correctJson = "{\"list\":[{\"Str\":\"baseClass\",\"MyInt\":10,\"name\":\"child1\"},{\"Str\":\"baseClass\",\"MyInt\":10,\"extraInfo\":\"child2\",\"name\":\"child1\"}]}";
		string correctJsonWithTypeInfo = "{\"@typeInfo\":\"SbsUnity.Tests.Container, Assembly-CSharp\",\"list\":[{\"@typeInfo\":\"SbsUnity.Tests.ChildClass, Assembly-CSharp\",\"Str\":\"baseClass\",\"MyInt\":10,\"name\":\"child1\"},{\"@typeInfo\":\"SbsUnity.Tests.ChildClass2, Assembly-CSharp\",\"Str\":\"baseClass\",\"MyInt\":10,\"extraInfo\":\"child2\",\"name\":\"child1\"}]}";

		void Start () {

			container = new Container();
			string json = Alsanor.Services.Core.Data.Json.Serialize(container, false);
			if (json != correctJson) {
				LogDiffs (json, correctJson);
				Debug.LogError ("json: "+json+" should be: "+correctJson);
			}

			json = Alsanor.Services.Core.Data.Json.Serialize(container, true);

			if (json != correctJsonWithTypeInfo)
			{
				LogDiffs(json, correctJsonWithTypeInfo);
				Debug.LogError("json: " + json + " should be: " + correctJsonWithTypeInfo);
			}

			container = Alsanor.Services.Core.Data.Json.Deserialize<Container>(json, true);

			json = Alsanor.Services.Core.Data.Json.Serialize(container, false);
			if (json != correctJson) {
				LogDiffs (json, correctJson);
				Debug.LogError ("json: "+json+" should be: "+correctJson);
			}

			Debug.Log("Tests passed!");
		}

		/// <summary>
		/// Logs json's prefix up to and including the first differing character: "abc" against
		/// "abd" logs "abc". If one string starts with the other, nothing is logged.
		/// </summary>
		void LogDiffs(string json, string correctJson) {
			string Differs = string.Empty;
			for (int i = 0; i < correctJson.Length && i < json.Length; i++) {
				Differs += json[i];
				if (json[i] != correctJson[i]) {
					Debug.Log("differs after: "+Differs);
					break;
				}
			}
		}

	}

	public class BaseClass : IDummy {
		public BaseClass() {
			Str = "baseClass";
			MyInt = 10;
		}

		public String Str { get; set; }
		/// <summary>
		/// Written on serialization, as "MyInt":10 in the expected strings shows, but skipped when
		/// deserializing.
		/// </summary>
		[LitJson.JsonIgnore(LitJson.JsonIgnoreWhen.Deserializing)]
		public Int32 MyInt { get; set; }
	}
	public class ChildClass : BaseClass {
		public String name = "child1";
	}
	public class ChildClass2 : ChildClass {
		public String extraInfo = "child2";
	}
	/// <summary>
	/// Each new Container starts with one ChildClass and one ChildClass2, the two list entries that
	/// both expected strings describe.
	/// </summary>
	public class Container {
		public List<IDummy> list = new List<IDummy>();
		public Container() {
			list.Add(new ChildClass());
			list.Add(new ChildClass2());
		}
	}


}
