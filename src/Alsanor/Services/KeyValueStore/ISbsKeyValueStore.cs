/*
 * Declares a key-value store organised by bucket, with blocking and promise-returning reads and
 * writes. Every write passes a format version and a merge handler.
 */
using Promises;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
  /// <summary>
  /// Takes the caller's data and the server's data and returns a single ISbsData.
  /// </summary>
  public delegate ISbsData SbsMergeHandler(ISbsData myData, ISbsData serverData);

  public interface ISbsKeyValueStore
  {
    bool WriteJsonToBucket(
      string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler);
    bool WriteToBucket(
      string bucket, string data, int formatVersion, SbsMergeHandler mergeHandler);
    Promise<bool> WriteJsonToBucketAsync(
      string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler);
    Promise<bool> WriteToBucketAsync(
      string bucket, string data, int formatVersion, SbsMergeHandler mergeHandler);
    
    ISbsData ReadFromBucket(string bucket, string sbsUserId = null);
    Promise<ISbsData> ReadFromBucketAsync(string bucket, string sbsUserId = null);
  }
}
