namespace Alsanor.HiddenGame.Model.Data
{
	public static class AssetExtensions
	{
		/// <summary>
		/// Frees a loaded asset (sprite, episode data …) once nothing uses it any more.
		/// </summary>
		public static void DestroyAsset(this UnityEngine.Object asset)
		{
			if (asset)
			{
				UnityEngine.Object.Destroy(asset);
			}
		}
	}
}
