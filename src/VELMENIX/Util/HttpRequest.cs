using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VELMENIX.Util
{
	/// <summary>
	/// A GET request to the back end: url plus query parameters.
	/// </summary>
	public class HttpRequest
	{
		private string m_url = string.Empty;
		private readonly List<KeyValuePair<string, string>> m_parameters = new List<KeyValuePair<string, string>>();

		public HttpRequest()
		{
		}

		public HttpRequest(string url)
		{
			m_url = url;
		}

		public HttpRequest Url(string url)
		{
			m_url = url;
			return this;
		}

		public HttpRequest Parameter(string name, string value)
		{
			m_parameters.Add(new KeyValuePair<string, string>(name, value ?? string.Empty));
			return this;
		}

		/// <summary>
		/// The parameters as they go in the query string, in the order they were added.
		/// </summary>
		public string Query
		{
			get { return string.Join("&", m_parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value))); }
		}

		/// <summary>
		/// Sends the request; a coroutine that hands the finished WWW to the callback.
		/// </summary>
		public IEnumerator Get(Action<WWW> callback)
		{
			WWW www = new WWW(m_parameters.Count == 0 ? m_url : m_url + "?" + Query);
			yield return www;
			callback(www);
		}
	}
}
