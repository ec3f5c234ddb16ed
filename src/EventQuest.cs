/*
 * Tracks one quest event's progress in PlayerPrefs, under keys made of the quest key, the event
 * key and "Points" or "Complete". initEvent must run first to set the quest key and load the
 * complete flag. addPoints then either adds points up across calls or completes when a single
 * value reaches PointsToComplete.
 */
using UnityEngine;

[System.Serializable]
public class EventQuest
{
	[SerializeField]
	private string _eventKey;

	[SerializeField]
	private int _pointsToComplete;

	[SerializeField]
	private bool _isIncrementalEvent;

	[SerializeField]
	private bool _complete;

	private string _questKey;

	public string EventKey {
		get {
			return this._eventKey;
		}
		set {
			this._eventKey = value;
		}
	}

	public int PointsToComplete {
		get {
			return this._pointsToComplete;
		}
		set {
			this._pointsToComplete = value;
		}
	}

	public bool IsIncrementalEvent {
		get {
			return this._isIncrementalEvent;
		}
		set {
			this._isIncrementalEvent = value;
		}
	}

	public bool Complete {
		get {
			return this._complete;
		}
		set {
			this._complete = value;
		}
	}

	public void initEvent(string pQuest)
	{
		this._questKey = pQuest;
		this.Complete = PlayerPrefs.GetInt(this._questKey + this.EventKey + "Complete", 0) == 1;
	}

	public void resetEventQuest()
	{
		// Clears only the stored values; the in-memory Complete flag keeps its value until
		// initEvent reloads it.
		PlayerPrefs.SetInt(this._questKey + this.EventKey + "Complete", 0);
		PlayerPrefs.SetInt(this._questKey + this.EventKey + "Points", 0);

	}

	public bool addPoints( int pPoints)
	{
		if(this._isIncrementalEvent)
		{
			return incrementPoints(pPoints);
		}
		else
		{
			return unlockEvent(pPoints);
		}
	}

	private bool incrementPoints(int pPoints)
	{
		if(!Complete)
		{
			PlayerPrefs.SetInt(this._questKey + this.EventKey + "Points", PlayerPrefs.GetInt(_questKey + this.EventKey + "Points", 0) + pPoints);
			// With 10 points needed and 7 stored, adding 5 stores 12 and completes the event; once
			// it is complete, later points are ignored.
			this.Complete = PlayerPrefs.GetInt(_questKey + this.EventKey + "Points", 0) >= this.PointsToComplete;
			if(Complete)
			{
				PlayerPrefs.SetInt(this._questKey + this.EventKey + "Complete", 1);
			}
		}
		return Complete;
	}

	private bool unlockEvent(int pPoints)
	{
		// A single value must reach the target: 800 of 1000 stores nothing, while 1200 stores 1000
		// as the points.
		this.Complete = Complete || pPoints >= this.PointsToComplete;
		if(Complete)
		{
			PlayerPrefs.SetInt(this._questKey + this.EventKey + "Points", this.PointsToComplete);
			PlayerPrefs.SetInt(this._questKey + this.EventKey + "Complete", 1);
		}
		return Complete;
	}

	public int getActualPoints()
	{
		return PlayerPrefs.GetInt(_questKey + this.EventKey + "Points", 0);
	}
}
