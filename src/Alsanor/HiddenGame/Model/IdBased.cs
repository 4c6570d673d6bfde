/*
 * Requires a readable and writable string Id on implementing types.
 */
namespace Alsanor.HiddenGame.Model {
	public interface IdBased { string Id { get; set;} }
}
