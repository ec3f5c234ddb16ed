using UnityEngine;

/// <summary>
/// The online challenge service of the boot scene.
/// </summary>
public class ChallengesWebService_like : MonoBehaviour
{
}
