using UnityEngine;

/// <summary>
/// The screen shown when a race ends.
/// </summary>
public class UiFinishGame : MonoBehaviour
{
}
