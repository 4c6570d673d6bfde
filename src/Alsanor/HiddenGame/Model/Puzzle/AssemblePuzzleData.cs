/*
 * Puzzle data asset that adds named collider outlines, serialized by Unity as a list and looked up
 * by name through a lazily built dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.Puzzle {
    public class AssemblePuzzleData : PuzzleData
    {
		[Serializable]
		public class ColliderPoints
		{
			public string Name;
			public Vector2[] Points;
		}


		[SerializeField]
		private List<ColliderPoints> _colliders = new List<ColliderPoints>();
		private Dictionary<string, ColliderPoints> _collidersDictionary;


		public void SetColliders(List<ColliderPoints> colliders)
		{
			this._colliders = colliders;
			this._collidersDictionary = null;
		}

		/// <summary>
		/// Built on first read from the non-null entries; a repeated Name keeps the last entry, and
		/// a null Name throws. SetColliders clears it so the next read rebuilds.
		/// </summary>
		public Dictionary<string, ColliderPoints> CollidersDictionary {
			get {
				if (_collidersDictionary == null) {
					_collidersDictionary = new Dictionary<string, ColliderPoints>();
					foreach (var go in from c in _colliders where c != null select c) {
						_collidersDictionary[go.Name] = go;
					}
				}
				return _collidersDictionary;
			}
		}

    }
}
