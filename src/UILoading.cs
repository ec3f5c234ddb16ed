using UnityEngine;

/// <summary>
/// The loading screen.
/// </summary>
public class UILoading : MonoBehaviour
{
	public void SetTips()
	{
	}
}
