/*
 * A command record kept in the command bucket; IsPending is true while completed_at is 0, and it
 * is never written to or read from JSON.
 */
using LitJson;

namespace Alsanor.Services.KeyValueStore
{
    public class SbsCommand {
        public int created_at;
		public string name;
		public string id;
		public object[] args;
		public int completed_at;
		public bool success;
		public string result;

        [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
        public bool IsPending { get { return completed_at == 0; } }
	}
}
