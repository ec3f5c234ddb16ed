/*
 * Exposes the road type set in the Inspector for its object.
 */
using UnityEngine;

public class RoadTypeEnvironment : MonoBehaviour {
	[SerializeField] eRoadType environment;

	public eRoadType getEnvironment () {
		return environment;
	}

}
