using System;
using UnityEngine;

namespace Alsanor.HiddenGame.Constants
{
	/// <summary>
	/// The asset formats of this build, used as the {fmt} folder of the episode paths
	/// (DataConstants). Bundled episodes and aa_bundled use BundledFormat; downloaded episodes,
	/// aa_general and the map icons use LaterFormat. Both are "Android.2048x1536.Tablet.PVRTC_RGBA4",
	/// the size the art is laid out for.
	/// </summary>
	public static class AssetFormats
	{
		/// <summary>
		/// Platforms that asset formats are made for.
		/// </summary>
		public enum Platform
		{
			Android,
			iOS
		}

		/// <summary>
		/// Width that positions and sizes in the art are given for; an asset format of this width
		/// has the scale factor 1.
		/// </summary>
		public const float REFERENCE_WIDTH = 2048f;

		/// <summary>
		/// Format of the assets shipped with the app.
		/// </summary>
		public static readonly AssetFormat BundledFormat = new AssetFormat(Platform.Android,
			new AssetDimension(2048, 1536, AssetDimension.Category.Tablet), TextureFormat.PVRTC_RGBA4);

		/// <summary>
		/// Format of the assets downloaded later.
		/// </summary>
		public static readonly AssetFormat LaterFormat = new AssetFormat(Platform.Android,
			new AssetDimension(2048, 1536, AssetDimension.Category.Tablet), TextureFormat.PVRTC_RGBA4);

		public static AssetFormat GetAssetFormatForEpisode(string episodeId)
		{
			return GetFormat(GameConstants.IsBundledEpisode(episodeId));
		}

		/// <summary>
		/// Factor from positions in the art to the loaded assets of the bundled or the later
		/// format: the format's width over the reference width.
		/// </summary>
		public static float GetAssetScaleFactor(bool isBundled)
		{
			return GetFormat(isBundled).dimension.width / REFERENCE_WIDTH;
		}

		/// <summary>
		/// As GetAssetScaleFactor; characters come in the same formats as the other assets.
		/// </summary>
		public static float GetCharacterAssetScaleFactor(bool isBundled)
		{
			return GetAssetScaleFactor(isBundled);
		}

		/// <summary>
		/// Extra zoom into an HO scene of the episode on top of fitting its width to the screen:
		/// the inverse of its asset scale factor, so scenes of a smaller format show at the
		/// reference size.
		/// </summary>
		public static float ZoomIntoHOScene(string episodeId)
		{
			return 1f / GetAssetScaleFactor(GameConstants.IsBundledEpisode(episodeId));
		}

		public static Platform GetPlatformFromString(string platform)
		{
			return (Platform) Enum.Parse(typeof(Platform), platform, true);
		}

		public static TextureFormat GetTextureFormatFromString(string textureFormat)
		{
			return (TextureFormat) Enum.Parse(typeof(TextureFormat), textureFormat, true);
		}

		private static AssetFormat GetFormat(bool isBundled)
		{
			return isBundled ? BundledFormat : LaterFormat;
		}
	}
}
