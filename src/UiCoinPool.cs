/*
 * Shows coin popups from a fixed array in round-robin order, using the next slot whose coin object
 * is inactive.
 */
using UnityEngine;

public class UiCoinPool : MonoBehaviour
{

	public static UiCoinPool Instance;

	public UiCoinBoost[] coinBoosts;

	// Use this for initialization
	void Start ()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private int _nextSlot;
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void ShowCoins(int amount, Vector3 pos)
	{
		bool shown = false;
		int triedSlots = 0;
		// Checks at most three slots from _nextSlot, wrapping at the array end, and shows nothing
		// if all three are busy. _nextSlot advances even after a successful show.
		while (!shown && triedSlots < 3)
		{
			if (!coinBoosts[_nextSlot].coin.activeSelf)
			{
				coinBoosts[_nextSlot].Show(amount, pos);
				shown = true;
			}
			_nextSlot++;
			triedSlots++;
			if (_nextSlot == coinBoosts.Length)
			{
				_nextSlot = 0;
			}
		}
		
	}
}
