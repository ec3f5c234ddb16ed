using System;
using System.Security.Cryptography;
using System.Text;
using VELMENIX.Social.Model;

namespace VELMENIX.Util
{
	/// <summary>
	/// Signs back-end requests: the session token, the session's clock, and the ICC (an MD5 of
	/// everything the request carries before it), which the server checks.
	/// </summary>
	public static class Security
	{
		public static HttpRequest FillRequestWithSessionData(HttpRequest request, UserSession session)
		{
			return request.Parameter("token", session.Token);
		}

		public static HttpRequest FillRequestWithTimestamp(HttpRequest request, UserSession session)
		{
			return request.Parameter("timestamp", session.Timestamp.ToString());
		}

		public static HttpRequest FillRequestWithICC(HttpRequest request)
		{
			return request.Parameter("icc", GenerateMD5Hash(request.Query));
		}

		public static string GenerateMD5Hash(string input)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input ?? string.Empty))).ToLowerInvariant();
		}
	}
}
