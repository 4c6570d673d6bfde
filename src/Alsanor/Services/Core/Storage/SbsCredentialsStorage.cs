/*
 * Stores one set of credential strings as a single JSON record under STORAGE_NAME, through the
 * inherited Load and Save. Loading rebuilds an SbsCredentials from whichever keys are present, and
 * saving writes only the non-null fields, so a null field is left out of the record and loads back
 * as null.
 */
using Alsanor.Services.Core.Data;
using MiniJSON;

namespace Alsanor.Services.Core.Storage
{
  // Not thread-safe
  public class SbsCredentialsStorage : SbsSignedStorage {
  public const string STORAGE_NAME = "Alsanor.Sbs.Credentials";
  public const string USER_ID = "user_id";
  public const string DEVICE_ID = "device_id";
  public const string PASSWORD = "password";
  public const string SBS_ID = "sbs_id";
  public const string FB_ID = "facebook_id";
  
    public SbsCredentialsStorage(ISbsStorage storage, string hashingKey)
      : base(storage, hashingKey) {
    }


    /// <summary>
    /// Returns null when nothing is stored under STORAGE_NAME; otherwise it returns an object whose
    /// missing keys, or values that are not strings, stay null.
    /// </summary>
    public SbsCredentials LoadCredentials()
    {
      SbsCredentials ret = null;
      var data = this.Load(STORAGE_NAME);

      if (data != null) {
        var json = new SbsDictionary(data.Data);

        if (json != null) {
          ret = new SbsCredentials();
          if (json.HasKey(USER_ID))
            ret.user_id = json[USER_ID] as string;
          if (json.HasKey(DEVICE_ID))
            ret.device_id = json[DEVICE_ID] as string;
          if (json.HasKey(PASSWORD))
            ret.password = json[PASSWORD] as string;
          if (json.HasKey(SBS_ID))
            ret.sbs_id = json[SBS_ID] as string;
          if (json.HasKey(FB_ID))
            ret.facebook_id = json[FB_ID] as string;
        }
      }

      return ret;      
    }

  public void SaveCredentials(SbsCredentials credentials)
  {
    // A null argument writes nothing, so any record saved earlier stays in place.
    if (credentials != null) {
      var json = new SbsDictionary();

      if (credentials.user_id != null)
        json[USER_ID] = credentials.user_id;
      if (credentials.device_id != null)
        json[DEVICE_ID] = credentials.device_id;
      if (credentials.password != null)
        json[PASSWORD] = credentials.password;
      if (credentials.sbs_id != null)
        json[SBS_ID] = credentials.sbs_id;
      if (credentials.facebook_id != null)
        json[FB_ID] = credentials.facebook_id;
      
      this.Save(STORAGE_NAME, json.ToJson(), SbsDataHelper.FORMAT_VERSION_NOT_SET);
    }
  }



  }
}
