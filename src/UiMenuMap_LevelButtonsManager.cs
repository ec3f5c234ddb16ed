using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UiMenuMap_LevelButtonsManager : MonoBehaviour {

	// SERIALIZED MEMBERS: -------------------------------------------
	[SerializeField] private GameObject _buttonPrefab;
	[SerializeField] private Transform _PositionsParent;

	[SerializeField] private UILineRenderer _line;

	// VARIABLES: ----------------------------------------------------

	// METHODS: ------------------------------------------------------
	/// <summary> Funcion llamada despues de que la escena ha sido inicializada </summary>
	public void Init()
	{
		// Each child of _PositionsParent gets one button, indexed from 0 in hierarchy order, and
		// the line joins them in that same order.
		int count = 0;
		List<Vector2> points = new List<Vector2> ();
		foreach (Transform tr in _PositionsParent) {
			// The button is parented to its marker, so it moves with it; the prefab may be
			// inactive, hence the explicit SetActive.
			GameObject go = Instantiate (_buttonPrefab, tr.position, tr.rotation, tr) as GameObject;
			go.SetActive (true);
			go.GetComponent<UiMenuMap_LevelButton> ().SetValues (count);
			// Local positions are used because the line renderer draws in its own local space, not
			// world space.
			points.Add (new Vector2 (tr.localPosition.x, tr.localPosition.y));
			++count;
		}
		_line.Points = points.ToArray ();
		// Offsets the line by 50 on each axis, so a marker at (0, 0) is drawn at (50, 50).
		_line.transform.localPosition = Vector3.one * 50;
	}

	/// <summary> Función llamada una vez por frame, el tiempo depende del timeScale </summary>
	void Update()
	{
		
	}

	// AUXILIAR METHODS: ---------------------------------------------

}
