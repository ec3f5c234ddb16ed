using System;
using System.Collections;
using UnityEngine;

namespace VELMENIX.Util
{
	/// <summary>
	/// A GET request to the back end: url plus query parameters.
	/// </summary>
	public class HttpRequest
	{
		public HttpRequest()
		{
		}

		public HttpRequest(string url)
		{
		}

		public HttpRequest Url(string url)
		{
			return this;
		}

		public HttpRequest Parameter(string name, string value)
		{
			return this;
		}

		/// <summary>
		/// Sends the request; a coroutine that hands the finished WWW to the callback.
		/// </summary>
		public IEnumerator Get(Action<WWW> callback)
		{
			yield break;
		}
	}
}
