/*
 * Names a build variant as a platform, an AssetDimension and a texture format, parsed from and
 * printed as platform.dimension.textureFormat, with the dimension part handed to AssetDimension's
 * own parser.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using Alsanor.Services.Extensions;

namespace Alsanor.HiddenGame.Constants {
	public class AssetFormat {
		/// <summary>
		/// The lazy platform group stops at the first dot and the greedy dimension group at the
		/// last: a.1024x768.Tablet.PVRTC_RGBA4 splits into a, 1024x768.Tablet and PVRTC_RGBA4.
		/// </summary>
		public const string REGEX_ASSET_FORMAT = @"^(?<platform>.*?)\.(?<dimension>.*)\.(?<textureFormat>.*)$";

		public AssetFormats.Platform platform;
		public AssetDimension dimension;

		private string _name;

		public TextureFormat textureFormat = TextureFormat.PVRTC_RGBA4;

		public AssetFormat(AssetFormats.Platform platform, AssetDimension dimension, TextureFormat textureFormat) {
			this.platform = platform;
			this.dimension = dimension;
			this.textureFormat = textureFormat;
		}

		/// <summary>
		/// The name is built on first read and cached, so later changes to the public fields leave
		/// it unchanged.
		/// </summary>
		public string Name { get { return _name ?? (_name = string.Format("{0}.{1}.{2}", platform, dimension, textureFormat)); } }

		public static AssetFormat CreateFromString(string assetFormatString) {
			Match assetFormatResult = Regex.Match(assetFormatString, REGEX_ASSET_FORMAT);
			Assert.That(assetFormatResult.Success, "Can not create assetFormat from string: " + assetFormatString);
			var groups = assetFormatResult.Groups;
			return new AssetFormat(AssetFormats.GetPlatformFromString(groups["platform"].Value),
									AssetDimension.CreateFromString(groups["dimension"].Value),
									AssetFormats.GetTextureFormatFromString(groups["textureFormat"].Value));
		}

		public override string ToString() {
			return Name;
		}

		public static bool IsAssetFormat(string assetFormatString) {
			Match assetFormatResult = Regex.Match(assetFormatString, REGEX_ASSET_FORMAT);
			if(assetFormatResult.Success) {
				// This checks the patterns only, so a true result does not mean the numbers or
				// names will parse.
				return Regex.IsMatch(assetFormatResult.Groups["dimension"].Value, AssetDimension.REGEX_ASSET_DIMENSION);
			}
			return false;
		}
	}
}
