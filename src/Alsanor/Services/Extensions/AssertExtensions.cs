/*
 * IsNotNull treats null and empty strings as absent and any other non-null object as present.
 */
namespace Alsanor.Services.Extensions
{
	public static class AssertExtensions
	{
		public static bool IsNotNull(this object obj)
		{
			if (obj is string) 
			{
				return !string.IsNullOrEmpty ((string)obj);
			}

			return !(obj == null);
		}
	}
}
