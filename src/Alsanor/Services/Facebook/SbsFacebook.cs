/*
 * Links the current user to a Facebook id by sending a signed PUT to /social/facebook/{id} through
 * the core networking. The response status decides which user ids count as associated. When at
 * least one id is found, the first one and the Facebook id are written into the core credentials
 * and saved. The async version runs the same blocking call inside a Promise.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Network;
using Alsanor.Services.Extensions;
using Promises;

namespace Alsanor.Services.Facebook
{
    public class SbsFacebook
    {
        private SbsCore _core;

        public SbsFacebook(SbsCore core)
        {
            _core = core;
        }

        /// <summary>
        /// Synchronous implementation of associating a user with a facebook id
        /// </summary>
        /// <param name="facebookId">Facebook identifier.</param>
        /// <returns>returns true if association has happend</returns>
	    public virtual bool AssociateWithFacebookId(string facebookId)
	    {
	        bool result = false;
	        var request = CreateFacebookLoginRequest(facebookId);
            SbsResponse response = _core.Networking.SendRequest(request);
	               
            // Returns null for any status other than 428, 412, 200 or 204, and in that case the
            // credentials stay unchanged and the result is false.
            List<string> userList = GetAssociatedFacebookIdsFromResponse(facebookId, response);

            if (userList != null && userList.Count > 0)
	        {
                // For 200 or 204 the list holds the current user id, so the id stays the same; for
                // 428 or 412 the user switches to the first id the server returned.
                _core.Credentials.user_id = userList[0];
                _core.Credentials.facebook_id = facebookId;
                _core.CredentialsStorage.SaveCredentials(_core.Credentials);
                result = true;
	        }

	        return result;
	    }

        /// <summary>
        /// Asynchronous implementation of AssociateWithFacebookId
        /// </summary>
        /// <param name="facebookId">Facebook identifier.</param>
        public virtual Promise<bool> AssociateWithFacebookIdAsync(string facebookId)
        {
            return Promise.WithAction ( () => 
            {
                return AssociateWithFacebookId(facebookId);
            });
        }

        private List<string> GetAssociatedFacebookIdsFromResponse(string facebookId, SbsResponse response)
        {
            List<string> result = null;

            // Status 428 or 412 carries a body whose user_ids field is enumerated and each entry
            // is converted to a string.
            if (response.StatusCode.In( 428, 412 ))
            {
                var body = response.ParseBody();
                var dataField = body["user_ids"] as IEnumerable;

                result = new List<string>();

                foreach (var userId in dataField)
                {
                    result.Add(userId.ToString());
                }
            }
            else if (response.StatusCode.In( 200, 204 ))
            {
                // Status 200 or 204 counts as success for the user already in the credentials.
                result = new List<string> ();
                result.Add (_core.Credentials.user_id);
            }

            return result;
        }

        private SbsRequest CreateFacebookLoginRequest (string facebookId)
        {
            var request = new SbsRequest();
            request.Method = HttpMethod.PUT;
            request.Path = string.Format("/social/facebook/{0}", facebookId);	
            // The request is sent with a signature.
            request.UseSignature = true;
            return request;
        }
    }
}
