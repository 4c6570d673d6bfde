/*
 * Applies A/B patches to a JSON config in place. Each patch holds a "key" path such as
 * "$.level.speed" and a "value". Only paths that start with a "$" segment and have at least one
 * segment after it are used. The walk goes only through nodes that already exist, so a missing
 * segment drops that patch and no new keys are ever created. The replacement node is retagged to
 * match the type of the node it replaces.
 */
using System;
using SimpleJSON;


namespace Alsanor.Services.ConfigService.ABTesting
{
	public class SbsABConfigPatcher
	{
		public const string AB_CONFIG_KEY_STRING = "key";
		public const string AB_CONFIG_VALUE_STRING = "value";
		public const string AB_CONFIG_START_STRING = "$";
		public const char AB_CONFIG_SPLIT_CHAR = '.';

		/// <summary>
		/// The static entry point calls through this field, so assigning a subclass instance here
		/// swaps in its overrides of the protected virtual methods.
		/// </summary>
		public static SbsABConfigPatcher singleton = new SbsABConfigPatcher();

		public static void RewriteConfig(JSONNode config, JSONNode patches)
		{
			singleton.rewriteConfig(config, patches);		
		}

		protected virtual void rewriteConfig(JSONNode config, JSONNode patches) 
		{			
			if (config != null && patches != null) 
			{
				foreach (JSONNode patch in patches.AsArray) 
				{
					this.rewritePatch(patch, config);
				}
			}
		}

		private void rewritePatch(JSONNode patch, JSONNode config) 
		{
			string key = (string)patch[AB_CONFIG_KEY_STRING];
			JSONNode value = patch[AB_CONFIG_VALUE_STRING];

			if (key != null && value != null) 
			{
				string[] keys = key.Split(AB_CONFIG_SPLIT_CHAR);
				// "$.level.speed" splits to ["$","level","speed"] and is used; "level.speed" and a
				// bare "$" are ignored.
				if (keys != null && keys.Length > 1 && keys[0].Equals(AB_CONFIG_START_STRING)) 
				{
					this.findConfigLeafAndRewrite(config, keys, value);
				}
			}
		}


		private void findConfigLeafAndRewrite(JSONNode current, string[] keys, JSONNode value) 
		{
			// Tracing ["$","level","speed"]: i=1 finds config["level"] and descends into it; i=2
			// finds level["speed"] and, being last, rewrites "speed" on level. The child check
			// comes first, so only an existing leaf is replaced.
			for (int i = 1; i < keys.Length; i++) 
			{
				JSONNode child = this.getChildForKey(current, keys[i]);
				if (child == null)
					break;

				if (i == keys.Length - 1) 
				{
					this.rewriteValueTyped(current, keys[i], value); 
				} 
				else 
				{
					current = child;
				}
			}
		}

		protected virtual JSONNode getChildForKey(JSONNode node, string key) 
		{
			int index;
			// On arrays a numeric segment is tried as a position first, and as a name only after that.
			if (node is JSONArray && int.TryParse(key, out index) && node[index] != null) 
			{
				return node[index];
			} 
			else if (node[key] != null)
			{
				return node[key];
			}

			return null;
		}

		protected virtual void rewriteValue(JSONNode node, string key, JSONNode value)
		{
			int index;
			// Like getChildForKey, positions apply only to arrays; on objects a numeric segment
			// is used as a name.
			if (node is JSONArray && int.TryParse(key, out index) && node[index] != null) 
			{
				node[index] = value;
			} 
			else if (node[key] != null)
			{
				node[key] = value;
			}
		}

		/// <summary>
		/// Uses the same index-or-name lookup as getChildForKey, but the value is first retagged
		/// against the node it replaces.
		/// </summary>
		protected virtual void rewriteValueTyped(JSONNode node, string key, JSONNode value) 
		{
			int index;
			if (node is JSONArray && int.TryParse(key, out index) && node[index] != null) 
			{
				node[index] = this.GetTypedNode(node[index], value);
			} 
			else if (node[key] != null)
			{
				node[key] = this.GetTypedNode(node[key], value);
			}
		}

		/// <summary>
		/// Only a patch tagged as a plain Value is retagged, and only when the target is a plain
		/// Value, int, bool, double or float node. The patch node itself is changed and returned.
		/// </summary>
		private JSONNode GetTypedNode(JSONNode target, JSONNode patch) 
		{
			if (target != null && patch.Type == JSONBinaryTag.Value) 
			{
				switch (target.Type) 
				{
					case JSONBinaryTag.Value:
						patch.Type = JSONBinaryTag.Value;
						break;
					
					case JSONBinaryTag.IntValue:
						patch.Type = JSONBinaryTag.IntValue;
						break;
					
					case JSONBinaryTag.BoolValue:
						patch.Type = JSONBinaryTag.BoolValue;
						break;
					
					case JSONBinaryTag.DoubleValue:
						patch.Type = JSONBinaryTag.DoubleValue;
						patch.Value = this.SanitizeFloatingPointValue(patch.Value);
						break;
					
					case JSONBinaryTag.FloatValue:
						patch.Type = JSONBinaryTag.FloatValue;
						patch.Value = this.SanitizeFloatingPointValue(patch.Value);
						break;
					default:
						break;
				}
			}
			return patch;
		}

		private string SanitizeFloatingPointValue(string value)
		{
			// "3" becomes "3.0" and "2.5" stays as it is, so the text always reads as a
			// floating-point number.
			if (!value.Contains(".")) {
				value += ".0";
			}
			return value;
		}
	}
}
