using System;
using UnityEngine;

/// <summary>
/// A rider's icon.
/// </summary>
[Serializable]
public struct sCharacterImage
{
	public eDriver type;

	public Sprite image;
}
