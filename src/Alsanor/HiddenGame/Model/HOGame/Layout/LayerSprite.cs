using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Model.HOGame.Layout
{
	/// <summary>
	/// A sprite with the layout of the layer it is drawn at.
	/// </summary>
	[Serializable]
	public class LayerSprite
	{
		[SerializeField]
		private LayerLayout _layer;
		[SerializeField]
		private Sprite _sprite;

		public LayerSprite()
		{
		}

		public LayerSprite(LayerLayout layer, Sprite sprite)
		{
			_layer = layer;
			_sprite = sprite;
		}

		public LayerLayout Layer
		{
			get { return _layer; }
		}

		public Sprite Sprite
		{
			get { return _sprite; }
		}
	}

	public static class LayerSpriteExtensions
	{
		/// <summary>
		/// One image a layer under the container, at its native size and at the layer's origin;
		/// the container's earlier children are destroyed first when clear is set.
		/// </summary>
		public static void CreateImagesBelow(this RectTransform container, List<LayerSprite> layerSprites, bool clear)
		{
			if (clear)
			{
				foreach (Transform child in container)
				{
					UnityEngine.Object.Destroy(child.gameObject);
				}
			}
			foreach (LayerSprite layerSprite in layerSprites)
			{
				GameObject go = container.CreateEmptyChildGameObject();
				go.name = layerSprite.Layer.Id;
				Image image = go.AddComponent<Image>();
				image.sprite = layerSprite.Sprite;
				image.SetRealNativeSize();
				go.transform.localPosition = layerSprite.Layer.Origin;
			}
		}

		/// <summary>
		/// Size of the rectangle that encloses all the layers; zero for none.
		/// </summary>
		public static Vector2 GetSize(this IEnumerable<LayerSprite> layerSprites)
		{
			bool any = false;
			float left = 0f, right = 0f, bottom = 0f, top = 0f;
			foreach (LayerSprite layerSprite in layerSprites)
			{
				LayerLayout layout = layerSprite.Layer;
				float l = layout.BottomLeft.x;
				float b = layout.BottomLeft.y;
				float r = l + layout.Width;
				float t = b + layout.Height;
				if (!any)
				{
					left = l; right = r; bottom = b; top = t;
					any = true;
				}
				else
				{
					left = Math.Min(left, l);
					right = Math.Max(right, r);
					bottom = Math.Min(bottom, b);
					top = Math.Max(top, t);
				}
			}
			return new Vector2(right - left, top - bottom);
		}
	}
}
