using UnityEngine;

/// <summary>
/// The fade over the start of a run.
/// </summary>
public class UiFadeout : MonoBehaviour
{
	public void Init()
	{
	}
}
