/*
 * Lets a component take in configuration given as a raw JSON string.
 */
namespace Alsanor.HiddenGame.Service.Configuration
{
  public interface IConfigHolder
  {
    void UpdateConfig(string json);
  }
}
