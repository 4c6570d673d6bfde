/*
 * Orders release types from Final at 0 through Alpha at 3.
 */
namespace FENRIREL.UnityPods {
	public enum VersionReleaseType {
		Final,
		ReleaseCandidate,
		Beta,
		Alpha,
	}
}//FENRIREL.UnityPods
