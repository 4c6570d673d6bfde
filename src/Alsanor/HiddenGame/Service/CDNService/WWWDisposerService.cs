/*
 * A lazily created single instance builds a GameObject carrying a WWWDisposerProxy and subscribes
 * to its Tick event. Dispose only queues a request, and each tick disposes and drops the finished
 * ones. The GameObject's name shows the queue length.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Alsanor.HiddenGame.Service.CDNService
{
	public class WWWDisposerService
	{
		private GameObject proxy;
		private List<WWW> queue = new List<WWW>();

		private static WWWDisposerService _instance;

		private WWWDisposerService()
		{
			CreateProxy();
		}

		public static WWWDisposerService Instance
		{
			get
			{
				if( _instance == null )
				{
					_instance = new WWWDisposerService();
				}
				return _instance;
			}
		}

		public void Dispose( WWW www )
		{
			queue.Add( www );
			UpdatePendingDisposes();
		}

		private void CreateProxy()
		{
			proxy = new GameObject();
			WWWDisposerProxy proxyComponent = proxy.AddComponent<WWWDisposerProxy>();
			proxyComponent.Tick += HandleTick;
			UpdatePendingDisposes();
		}

		private void HandleTick()
		{
			for( int i = 0; i < queue.Count; i++ )
			{
				if( queue[i].isDone )
				{
					Alsanor.Services.SBS.ErrorTracking.AddBreadcrumb( "[WWWDisposerService] dipose" );
					queue[i].Dispose();
					Alsanor.Services.SBS.ErrorTracking.AddBreadcrumb( "[WWWDisposerService] diposed" );
					// Stepping i back retests the element that shifted into the removed slot, so
					// removing index 1 of 3 next checks the old index 2.
					queue.RemoveAt( i-- );
				}
			}
			UpdatePendingDisposes();
		}

		private void UpdatePendingDisposes()
		{
			proxy.name = string.Format( "WWWDisposerProxy - {0}", queue.Count );
		}
	}
}
