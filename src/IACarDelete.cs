/*
 * Empty marker component whose attribute forces a Collider onto its GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class IACarDelete : MonoBehaviour {

}
