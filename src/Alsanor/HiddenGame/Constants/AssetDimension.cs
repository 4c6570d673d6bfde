/*
 * Holds a target screen size as width, height and a Phone or Tablet category, parses it from text
 * like 1024x768.Phone and writes it back in the same layout, and computes a fitted size for its
 * aspect ratio.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Alsanor.Services.Extensions;

namespace Alsanor.HiddenGame.Constants {
	public class AssetDimension {
		/// <summary>
		/// Greedy groups: 1024x768.phone gives width 1024, height 768 and category phone.
		/// </summary>
		public const string REGEX_ASSET_DIMENSION = @"^(?<width>.*)x(?<height>.*)\.(?<category>.*)$";

		public float width;
		public float height;
		public Category category;

		public int androidtextureSizeVersionCode;
		public string[] androidScreenSizes = new string[0];

		public AssetDimension(float width, float height, Category category) {
			this.category = category;
			this.width = width;
			this.height = height;
		}

		public AssetDimension(float width, float height, Category category, int androidtextureSizeVersionCode, params string[] androidScreenSizes) {
			this.category = category;
			this.width = width;
			this.height = height;
			this.androidtextureSizeVersionCode = androidtextureSizeVersionCode;
			this.androidScreenSizes = androidScreenSizes;
		}

		public enum Category {
			Phone,
			Tablet
		}

		/// <summary>
		/// A height of 0 yields Infinity or NaN, not an exception.
		/// </summary>
		public float ratio { get { return width / height; } }
		public static AssetDimension CreateFromString(string assetDimensionStr) {
			Match dimensionResult = Regex.Match(assetDimensionStr, REGEX_ASSET_DIMENSION);
			Assert.That(dimensionResult.Success, "Can not create AssetDimension from string: " + assetDimensionStr);
			var groups = dimensionResult.Groups;
			// Non-numeric text makes float.Parse throw, and an unknown category makes Enum.Parse
			// throw; the category is matched case-insensitively.
			return new AssetDimension(float.Parse(groups["width"].Value), float.Parse(groups["height"].Value), GetCategoryFromString(groups["category"].Value));
		}

		public Vector2 CropToSize(Vector2 max, Vector2 min) {
			switch(category) {
				case AssetDimension.Category.Phone:
					// Phone covers the min box: ratio 2 with min 100x100 gives 200x100, while a
					// ratio at or below min's fixes the width instead.
					if(ratio <= min.x / min.y)
						return new Vector2(min.x, min.x / ratio);
					return new Vector2(min.y * ratio, min.y);
				case AssetDimension.Category.Tablet:
				default:
					// Tablet fits the width to max.x and ignores min.
					return new Vector2(max.x, max.x / ratio);
			}
		}

		public override string ToString() {
			return string.Format("{0}x{1}.{2}", width, height, category);
		}

		public override bool Equals(object obj) {
			if(obj is AssetDimension) {
				return ((AssetDimension)obj).width == width && ((AssetDimension)obj).height == height && ((AssetDimension)obj).category == category;
			}
			return base.Equals(obj);
		}

		public override int GetHashCode() {
			// Truncates to int, so equal values hash alike: 1024x768 Phone gives 786432.
			return (int)width * (int)height + (int)category;
		}

		private static Category GetCategoryFromString(string str) {
			return (Category)System.Enum.Parse(typeof(Category), str, true);
		}
	}
}
