using UnityEngine;

/// <summary>
/// The labels of a starter pack offer.
/// </summary>
public class StarterPackLabels_like : MonoBehaviour
{
	public void SetPack(eStoreId pack)
	{
	}
}
