using System;
using UnityEngine;

/// <summary>
/// The generic popup: a title, a text and an answer.
/// </summary>
public class UIGenericPopUp : MonoBehaviour
{
	public void SetProperties(ePopUpType type, string title, string description, Action<bool> callback)
	{
	}
}
