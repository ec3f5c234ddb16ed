// What the race camera would show, for the `show` command.
using System.Collections.Generic;

namespace Host
{
	public static class Race
	{
		public static IEnumerable<string> Describe()
		{
			yield break;
		}
	}
}
