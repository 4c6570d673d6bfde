/*
 * Sends a request to publish a Facebook story for one Facebook id, using the core's networking. It
 * can do this synchronously or wrapped in a promise. The body holds the story id and a dictionary
 * of replacement variables. It is serialized to JSON and sent as a signed POST.
 */
using System.Collections.Generic;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Network;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Extensions;
using UnityEngine;
using System.Net;
using Promises;
using Alsanor.Services.Core.Network.SSL;
using System.Security.Cryptography;

namespace Alsanor.Services.OpenGraphRelay {
	public class SbsOpenGraphRelay
	{
		private SbsCore _core;
		
		public SbsOpenGraphRelay(SbsCore core)
		{
			_core = core;
		}
		
		/// <summary>
		/// Returns true only when the response status is 202 Accepted; every other status gives
		/// false, whether or not the response has an error. A null replacements argument becomes an
		/// empty dictionary, so the body always has a "variables" entry.
		/// </summary>
		public bool PublishStoryForFacebookId(string facebookId, string storyId, Dictionary<string, object> replacements = null)
		{
			Assert.That(facebookId != null, "'facebookId' must not be null.");
			Assert.That(storyId != null, "'storyId' must not be null.");
			
			Dictionary<string, object> body = new Dictionary<string, object>()
			{
				{"story_id", storyId},
				{"variables",replacements != null ? replacements : new Dictionary<string, object>()},
			};
			
			SbsResponse response = _core.Networking.SendRequest(CreateStoryRequest(facebookId, body));
			
			if(response.StatusCode.Is(HttpStatusCode.Accepted))
			{
				return true;
			}
			else
			{
				if(response.HasError())
				{
					
				}		
			}
			
			return false;
			
		}
		
		/// <summary>
		/// Wraps the synchronous publish in Promise.WithAction, so the same asserts run and the
		/// promise carries the same boolean result.
		/// </summary>
		public Promise<bool> PublishStoryForFacebookIdAsync(string facebookId, string storyId, Dictionary<string, object> replacements = null)
		{
            return Promise.WithAction(()=>{
                return PublishStoryForFacebookId(facebookId, storyId, replacements);
            });
		}
		
		/// <summary>
		/// The path uses facebookId as given; for example, id 123 becomes
		/// /social/facebook/123/stories.
		/// </summary>
		protected static SbsRequest CreateStoryRequest(string facebookId, Dictionary<string, object> body)
		{
			return new SbsRequest{
				Method = HttpMethod.POST,
				Path = string.Format("/social/facebook/{0}/stories",facebookId),
				UseSignature = true,
				Body = Json.Serialize(body, false)
			};
		}
	}
}
