/*
 * Plain holder for the identity fields sent to the backend; its ToString prints every field, the
 * password included.
 */
namespace Alsanor.Services.Core
{
	/// Holds credentials for all identities interacting with the services backend
	public class SbsCredentials
	{
		public SbsCredentials ()
		{
		}
		
		/// <summary>
		/// Only sbs_id is set here; the other fields start as null.
		/// </summary>
		public SbsCredentials (string sbsId)
		{
			sbs_id = sbsId;
		}

		public string sbs_id { get; set; }
		public string user_id { get; set; }
		public string device_id { get; set; }
		public string password { get; set; }
		public string facebook_id { get; set; }
		public override string ToString ( )
        {
            return string.Format("sbs_id: {0}, user_id: {1}, device_id: {2}, password: {3}, facebook_id: {4}", sbs_id, user_id, device_id, password, facebook_id);
        }
	}
}
