using System;
using UnityEngine;

/// <summary>
/// A bike's icon.
/// </summary>
[Serializable]
public struct sMotoImage
{
	public eBike type;

	public Sprite image;
}
