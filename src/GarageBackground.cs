/*
 * Slides the _franjas object between four anchor objects. Start snaps it to the first anchor.
 * moveRight and moveLeft step the index within 0 to 3, stop any movement in progress and start
 * moveTo, which eases the object toward the new anchor a little each frame. BackFromStore steps
 * one slot inward from either end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageBackground : MonoBehaviour {

    [SerializeField]
    private GameObject _franjas;
    /// <summary>
    /// The index limits of 0 and 3 assume exactly four anchors.
    /// </summary>
    [SerializeField]
    private GameObject[] _positions = new GameObject[4];
    [SerializeField]
    private int _actualPosition;

    private Vector3 _positionToMove = Vector3.zero;
    private IEnumerator _move;

	// Use this for initialization
	void Start () {
		_franjas.transform.position = _positions [0].transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void moveRight()
    {
		if (_actualPosition < 3) {
			_actualPosition++;
			// The running movement is stopped, so only one pulls toward _positionToMove.
			if (_move != null) StopCoroutine (_move);
			_positionToMove = _positions [_actualPosition].transform.position; 
			StartCoroutine (_move = moveTo ());
		}
    }

    public void moveLeft()
    {
		if (_actualPosition > 0) {
			_actualPosition--;
			if (_move != null) StopCoroutine (_move);
			_positionToMove = _positions [_actualPosition].transform.position; 
			StartCoroutine (_move = moveTo ());
		}
    }

	public void BackFromStore()
	{
		// At slot 0 or 3 this moves one slot inward; at slots 1 and 2 it does nothing.
		switch (_actualPosition) {
		case 0: moveRight ();
			break;
		case 3: moveLeft ();
			break;
		}
	}

	IEnumerator moveTo()
	{
		// Each frame covers a fraction of the remaining distance, about 3% at 60 fps, so the
		// motion slows near the target. It stops within 0.1 units without snapping exactly onto
		// it.
		while (Vector3.Distance(_franjas.transform.position, _positionToMove) > 0.1f) {
			_franjas.transform.position = Vector3.Lerp(_franjas.transform.position, _positionToMove, Time.deltaTime * 2f);

			yield return null;
		}
	}
}
