using System;
using UnityEngine;

/// <summary>
/// The daily gift screen: when it opens, the next gift is due a day later.
/// </summary>
public class UiDailyGift : MonoBehaviour
{
	void Start()
	{
		DailyGiftManager.Instance.SetTime(DateTime.Now.AddDays(1));
	}
}
