using UnityEngine;

namespace Language.Components
{
	/// <summary>
	/// Puts a localised text, with its attributes, into the Text beside it.
	/// </summary>
	public class StringLanguageSettings : MonoBehaviour
	{
		public void SetText(string text)
		{
		}

		public void SetIdString(string id, params int[] values)
		{
		}

		public void SetAttribute(object attribute)
		{
		}
	}
}
