using Promises;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
  /// <summary>
  /// <para>An interface for storage.</para>
  /// </summary>
  public interface ISbsStorage
  {
    /// <summary>
    /// <para>Loads data from archives.</para>
    /// </summary>
    /// <param name="name">A data name.</param>
    /// <returns>
    /// <para>Loaded data on success, and null otherwise.</para>
    /// </returns>
    SbsRichData Load(string name);

    /// <summary>
    /// <para>Save data in the SBS Storage. Old data will be overwitten.</para>
    /// </summary>
    /// <param name="name">A data name.</param>
    /// <param name="contents">A data contents.</param>
    /// <param name="format_version">A format version.</param>
    void Save(string name, string contents, int format_version = SbsDataHelper.FORMAT_VERSION_NOT_SET);

    /// <summary>
    /// <para>Save data in the SBS Storage. Old data will be overwitten.</para>
    /// </summary>
    /// <param name="name">A data name.</param>
    /// <param name="data">SbsRichData that will be saved.</param>
    void Save(string name, SbsRichData data);

    /// <summary>
    /// <para>Deletes data in the SBS Storage.</para>
    /// </summary>
    /// <param name="name">A data name.</param>
    void Delete(string name);

    /// <summary>
    /// <para>Deletes all data in the SBS Storage.</para>
    /// </summary>
    /// <param name="pattern">A pattern (e.g. *.d) to delete data.</param>
    void DeleteAll(string pattern);
  }
}
