/*
 * Pairs a material with a counter that starts at one.
 */
using System;
using UnityEngine;

[Serializable]
public class MaterialElement
{
	public Material material;

	public int counter;

	public MaterialElement(Material material)
	{
		this.material = material;
		counter = 1;
	}
}
