/*
 * Component holding one integer lightmap id for other code to read.
 */
using UnityEngine;

public class LightmapBase_old : MonoBehaviour
{
	public int lightmapId;
}
