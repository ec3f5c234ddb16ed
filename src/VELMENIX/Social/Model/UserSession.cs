using System.Diagnostics;

namespace VELMENIX.Social.Model
{
	/// <summary>
	/// An authenticated back-end session.
	/// </summary>
	public class UserSession
	{
		private readonly Stopwatch m_clock = new Stopwatch();

		public Player Player { get; set; }

		public string Token { get; set; }

		public string Key { get; set; }

		/// <summary>
		/// The server's time (unix seconds) when the session was granted.
		/// </summary>
		public long ServerTime { get; set; }

		/// <summary>
		/// The server's time now, as counted by the session's clock since Start.
		/// </summary>
		public long Timestamp
		{
			get { return ServerTime + (long)m_clock.Elapsed.TotalSeconds; }
		}

		public void Start()
		{
			m_clock.Restart();
		}

		public override string ToString()
		{
			return "UserSession " + (Player != null ? Player.PlayerId : string.Empty);
		}
	}
}
