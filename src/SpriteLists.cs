using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The icon lists of the "SpriteLists" prefab.
/// </summary>
public class SpriteLists : MonoBehaviour
{
	public List<Sprite> AchievementsImages;

	public List<sMotoImage> BikeIcons;

	public List<sCharacterImage> CharacterIcons;
}
