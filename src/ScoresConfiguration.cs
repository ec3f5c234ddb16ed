/*
 * Keeps a running total score and a high score in PlayerPrefs; reportScore adds to the stored
 * total instead of replacing it.
 */
using UnityEngine;

public class ScoresConfiguration {

	public int getScore()
	{
		return PlayerPrefs.GetInt("Score");
	}

	public void reportScore(int pScore)
	{
		PlayerPrefs.SetInt("Score", getScore()+pScore);
	}

	public void setHighScore(float pScore)
	{
		PlayerPrefs.SetFloat("HighScore", pScore);
	}

	public float getHighScore()
	{
		return PlayerPrefs.GetFloat("HighScore",0);
	}
}
