using System;

namespace LitJson
{
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public class JsonIgnore : Attribute 
  {
    public JsonIgnoreWhen Usage { get; private set; }

    /// <summary>
    /// The same setting as Usage, settable as a named attribute argument:
    /// [JsonIgnore(IgnoreWhen = JsonIgnoreWhen.Serializing)].
    /// </summary>
    public JsonIgnoreWhen IgnoreWhen
    {
      get { return Usage; }
      set { Usage = value; }
    }
     
    /// <summary>
    /// By default the member is skipped both when serializing and deserializing.
    /// </summary>
    public JsonIgnore(JsonIgnoreWhen usage = JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) 
    {
      Usage = usage;
    }
  }
}
