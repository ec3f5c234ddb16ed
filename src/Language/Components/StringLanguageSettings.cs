/*
 * Fills the Text on the same object either with a raw string or with the localised text for an id,
 * formatted with stored attributes. Start refreshes only when an id was set in the inspector, and
 * every setter refreshes at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Language.Components
{
	/// <summary>
	/// Puts a localised text, with its attributes in the {0}, {1}... places, into the Text beside it.
	/// </summary>
	public class StringLanguageSettings : MonoBehaviour
	{
		[SerializeField]
		private string _idString;

		private object[] _attributes = new object[0];

		void Start()
		{
			if (!string.IsNullOrEmpty(_idString))
				Refresh();
		}

		public void SetText(string text)
		{
			// Clearing the id keeps Start from replacing this text when SetText runs before it.
			_idString = string.Empty;
			GetComponent<Text>().text = text;
		}

		public void SetIdString(string id, params int[] values)
		{
			_idString = id;
			_attributes = new object[values.Length];
			// The ints are boxed into an object array so string.Format can take them.
			values.CopyTo(_attributes, 0);
			Refresh();
		}

		public void SetAttribute(object attribute)
		{
			_attributes = new object[] { attribute };
			Refresh();
		}

		private void Refresh()
		{
			string text = LanguageSettings.GetString(_idString);
			// With no attributes the text is used as is, so braces in it are not read as
			// placeholders.
			GetComponent<Text>().text = _attributes.Length > 0 ? string.Format(text, _attributes) : text;
		}
	}
}
