using VELMENIX.Social.Model;

namespace VELMENIX.Util
{
	/// <summary>
	/// Signs back-end requests.
	/// </summary>
	public static class Security
	{
		public static HttpRequest FillRequestWithSessionData(HttpRequest request, UserSession session)
		{
			return request;
		}

		public static HttpRequest FillRequestWithTimestamp(HttpRequest request, UserSession session)
		{
			return request;
		}

		public static HttpRequest FillRequestWithICC(HttpRequest request)
		{
			return request;
		}

		public static string GenerateMD5Hash(string input)
		{
			return string.Empty;
		}
	}
}
