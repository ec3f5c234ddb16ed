using UnityEngine;
using System.Collections.Generic;
using System;

using Language.Components;

#region NoXboxOne

#if XBOXONE
#else
using GooglePlayGames.BasicApi.Quests;
#endif

#endregion

using UnityEngine.UI;

/// <summary>
/// Button quest object. Diese wird an den QuestManager übergeben und die Quest Daten werden manuel eingefügt.
/// diese classe wirde nur benutzt bei Android.
/// </summary>
public class ButtonQuestObj_like : MonoBehaviour
{
	[Header("TextFields:")]
	[SerializeField] private Text _title;
	[SerializeField] private Text _description;
	[SerializeField] private Text _prizeValueText;
	[SerializeField] private Text _prizeText;
	[SerializeField] private Text _remainingTime;
	[SerializeField] private Text _state;
	[SerializeField] private Text _accept;
	
	[Header("Icons:")]
	[SerializeField] private GameObject _timeContainer;
	[SerializeField] private Image _icon;
	[SerializeField] private Sprite[] _iconList;

    [Header("Buttons:")]
    [SerializeField]
    private GameObject _button;

    [SerializeField]
    private Sprite[] _buttonColor;


#region OlderVersion

#if XBOXONE
#else
	private IQuest _questInfo;
#endif

#endregion
	
	private int _index;
    private int _coins = 50;
	
	public int _rewardCount = 0;
	private string _internalID;
	private Quest _quest;
	private string _rewardType;
	
#region NoXboxOne

#if XBOXONE
#else
	void Start () 
	{
	}
	
	void Update ()
	{
	}
	
	public void createButton(int pIndex, IQuest pQuestInfo)
	{
	    _button.SetActive(true);
		_questInfo = pQuestInfo;
		_state.gameObject.SetActive(false);
		
		_remainingTime.text = pQuestInfo.ExpirationTime.ToShortTimeString();
		_prizeValueText.text = pQuestInfo.Milestone.CompletionRewardData.ToString();
		
		string rewardData = MilestoneSerializer.DeserializeFromByteArray(pQuestInfo.Milestone.CompletionRewardData);
		Dictionary<string,string> dict = MilestoneSerializer.DesSerializeFromString(rewardData);
		foreach(KeyValuePair<string, string> entry in dict)
		{
			if(entry.Key == "id")
			{
				_internalID = entry.Value;
			}
			else if(entry.Key == "coin1")
			{
				_rewardCount = int.Parse(entry.Value);
			}
		}
		
		switch(_internalID)
		{
			case "checkpoint_5":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle5",5);
            _description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest5", 5);
			break;
			
			case "checkpoint_5_night":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle6",5);
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest6",5);
			break;
			
			case "win_10_races":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle9",10);
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest9",10);
			break;

			case "win_10_night_races":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle10",10);
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest10",10);
			break;
			
			case "make_30_checkpoints":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle7",30);
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest7",30);
			break;
			
			case "drive_100_km":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle1",100);
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest1",100);
			break;
			
			case "hi_speed_drive":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle4",40);
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest4",40,200);
			break;

			case "drive_60_seconds_reverse":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle8",60);
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest8",60,200);
			break;
			
			case "make_50_overtakes":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle2",50);
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest2",50);
			break;
			
			case "make_30_reverse_overtakes":
			_title.GetComponent<StringLanguageSettings>().SetIdString("txtQuestTitle3",30);
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtQuest3",30,150);
			break;
		}
		StartCoroutine(DownloadImage(_questInfo.IconUrl, _icon.sprite));
		SetStateProperties(_questInfo.State);
	}
#endif

#endregion

	public void createButton (int pIndex, Quest pQuestInfo)
	{
		_button.SetActive (true);
		_quest = pQuestInfo;
		
		switch (_quest.Id) 
		{
			case "checkpoint_5":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle5", 5);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest5", 5);
				break;
				
			case "checkpoint_5_night":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle6", 5);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest6", 5);
				break;
				
			case "win_10_races":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle9", 10);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest9", 10);
				break;
				
			case "win_10_night_races":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle10", 10);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest10", 10);
				break;
				
			case "make_30_checkpoints":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle7", 30);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest7", 30);
				break;
				
			case "drive_100_km":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle1", 100);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest1", 100);
				break;
				
			case "hi_speed_drive":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle4", 40);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest4", 40, 200);
				break;
				
			case "drive_60_seconds_reverse":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle8", 60);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest8", 60, 200);
				break;
				
			case "make_50_overtakes":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle2", 50);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest2", 50);
				break;
				
			case "make_30_reverse_overtakes":
				_title.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuestTitle3", 30);
				_description.GetComponent<StringLanguageSettings> ().SetIdString ("txtQuest3", 30, 150);
				break;
		}

		DesSerializeFromString(_quest.Reward);

		if(_quest.State == Quest.QuestState.Completed)
		{
			_remainingTime.text = "0:00:00";
		}

		else if (_quest.State == Quest.QuestState.Actived)
		{
			TimeSpan timeLeft = _quest.ExpirationTime - DateTime.Now;
			if(timeLeft.Days == 0 && timeLeft.Hours == 0)
			{
				StartCoroutine(iTimer(_quest.ExpirationTime));
			}
			else
			{
				_remainingTime.text = timeLeft.Days.ToString() + "d " + timeLeft.Hours.ToString() + "hs";
			}
		}
		else
		{
			_remainingTime.text = string.Empty;
		}

		_icon.sprite = _quest.IconSprite;
		_icon.gameObject.SetActive(true);
		SetStateProperties (_quest.State);
	}

	private void DesSerializeFromString (string pString)
	{
		string[] data = pString.Split (new string[]{":"}, System.StringSplitOptions.RemoveEmptyEntries);
		_rewardType = data [0];
		_rewardCount = int.Parse (data [1]);
	}

	private void SetStateProperties (Quest.QuestState pQuestState)
	{
		Debug.Log ("Quest: " + _quest.Id + " State: " + pQuestState);

		_prizeValueText.text = _rewardCount.ToString ("n0");
		
		switch (pQuestState)
		{
		case Quest.QuestState.Upcoming:
			_button.SetActive(false);
			_timeContainer.SetActive(false);
			_state.gameObject.SetActive(false);
			break;

		case Quest.QuestState.Actived:
			_button.SetActive(false);
			_state.gameObject.SetActive(true);
			_state.text = Language.LanguageSettings.GetString("txtQuestAccepted");
			_state.color = Color.green;
			break;

		case Quest.QuestState.Completed:
			_timeContainer.SetActive(false);
			_state.gameObject.SetActive(false);
			_button.SetActive(true);
			_button.GetComponent<Image>().sprite = _buttonColor[1];
			_accept.text = Language.LanguageSettings.GetString("txtQuestClaim");
			break;
		
		case Quest.QuestState.Failed:
			_timeContainer.SetActive(false);
			_button.SetActive(false);
			_state.gameObject.SetActive(true);
			_state.text = Language.LanguageSettings.GetString("txtQuestExpired");
			_state.color = Color.red;
			break;
		}
		
		TimeSpan timeLeft = _quest.ExpirationTime - DateTime.Now;
		if(timeLeft.Days == 0 && timeLeft.Hours == 0)
		{
			StartCoroutine(iTimer(_quest.ExpirationTime));
		}
		else
		{
			_remainingTime.text = timeLeft.Days.ToString() + "d " + timeLeft.Hours.ToString() + "hs";
		}
	}

#region NoXboxOne

#if XBOXONE
#else
	private void SetStateProperties(QuestState pQuestState)
	{
		_prizeValueText.text = _rewardCount.ToString ("n0");
		
		switch(pQuestState)
		{
		case QuestState.Upcoming:
			_button.SetActive(false);
			_timeContainer.SetActive(false);
			break;

		case QuestState.Open:
			_button.SetActive(true);
			_button.GetComponent<Image>().sprite = _buttonColor[0];
			_timeContainer.SetActive(true);
			_accept.text = Language.LanguageSettings.GetString("txtQuestAccept");
			break;
			
		case QuestState.Accepted:
			_button.SetActive(false);
			_state.gameObject.SetActive(true);
			_state.text = Language.LanguageSettings.GetString("txtQuestAccepted");
			_state.color = Color.green;
			break;
			
		case QuestState.Completed:
			_timeContainer.SetActive(false);
			if (_questInfo.Milestone.State == MilestoneState.CompletedNotClaimed)
			{
				_button.SetActive(true);
				_button.GetComponent<Image>().sprite = _buttonColor[1];
				_accept.text = Language.LanguageSettings.GetString("txtQuestClaim");
			}
			else
			{
				_button.SetActive(false);
				_state.gameObject.SetActive(true);
				_state.text = Language.LanguageSettings.GetString("txtQuestClaimed");
				_state.color = Color.white;
			}
			break;
			
		case QuestState.Expired:
			_timeContainer.SetActive(false);
			_button.SetActive(false);
			_state.gameObject.SetActive(true);
			_state.text = Language.LanguageSettings.GetString("txtQuestExpired");
            _state.transform.localPosition = new Vector3(_state.transform.localPosition.x, -39.7f, _state.transform.localPosition.z);
			_state.color = Color.red;
			break;
			
		case QuestState.Failed:
			_timeContainer.SetActive(false);
			_button.SetActive(false);
			_state.gameObject.SetActive(true);
			_state.text = Language.LanguageSettings.GetString("txtQuestFailed");
			_state.color = Color.red;
			break;
		}
		
		
		TimeSpan timeLeft = _questInfo.ExpirationTime - DateTime.Now;
		if(timeLeft.Days == 0 && timeLeft.Hours == 0)
		{
			StartCoroutine(iTimer(_questInfo.ExpirationTime));
		}
		else
		{
			_remainingTime.text = timeLeft.Days.ToString() + "d " + timeLeft.Hours.ToString() + "hs";
		}
		
	}
#endif

#endregion

	private System.Collections.IEnumerator iTimer(DateTime d)
	{
		while(d > DateTime.Now)
		{
			TimeSpan dif = d - DateTime.Now;
			if(dif.Days == 0)
			{
				_remainingTime.text = dif.Hours.ToString() + ":" + dif.Minutes.ToString("D2") + ":" + dif.Seconds.ToString("D2");
			}
			else
			{
				_remainingTime.text = dif.Days.ToString() + "d " + dif.Hours.ToString() + "hs";
			}
			
			yield return new WaitForSeconds(1);
		}
		_remainingTime.text = "0:00:00";
		yield break;
	}
	
	#region NoXboxOne

	#if XBOXONE
	#else
	void ClaimReward()
	{
		ClaimReward(BxQuestManager.Instance.ClaimMilestone(_quest != null ? _quest.Id : _internalID));
		JPAnalyticsController.Instance.ButtonPress ("ClaimReward");
	}
	#endif

	#endregion

	void ClaimReward(string reward)
	{
		_button.SetActive(false);
		_state.text = Language.LanguageSettings.GetString ("txtQuestClaimed");
		_state.color = Color.white;
		MyStore.Instance.GiveCoins (_rewardCount, eCurrency.coin1);
		GuiManager.Instance.AddGui ("UiGenericPopUp").GetComponent<UIGenericPopUp> ().SetProperties (ePopUpType.Notification, 
			                                                                                         Language.LanguageSettings.GetString ("txtRewardTitle"), 
			                                                                                         Language.LanguageSettings.GetString ("txtRewardEarned") + " " + _rewardCount.ToString () + " " + 
							                                                                         Language.LanguageSettings.GetString ("txtCoins"), null);
	}

	#region NoXboxOne
	#if XBOXONE
	#else	
	void AcceptQuestCallback(IQuest quest)
	{
		SetStateProperties(QuestState.Accepted);
	}
	#endif

	public void ButtonClick()
	{
		ClaimReward ();
	}
	#endregion

	#region NoXboxOne

	#if XBOXONE
	#else
		#if UNITY_IOS
	    private System.Collections.IEnumerator DownloadImage(string imageUrl, Sprite sprite)
	    {
	        WWW www = new WWW(imageUrl);
	        yield return www;
	
	        if (www.error == null)
	        {
	            try
	            {
	                sprite = Sprite.Create(www.texture, new Rect(0.0f, 0.0f, www.texture.width, www.texture.height), Vector2.one * 0.5f, 56);
	                _icon.sprite = sprite;
	
	                this.gameObject.SetActive(true);
	            }
	            catch (Exception ec)
	            {
	                Debug.Log("BxAds image download error: " + ec.ToString());
	            }
	        }
	        www.Dispose();
	    }
	
		#else
		private System.Collections.IEnumerator DownloadImage(string imageUrl, Sprite sprite)
		{
			WWW www = new WWW(imageUrl);
			yield return www;
			
			if (www.error == null)
			{
				try
				{
					sprite = Sprite.Create(www.texture, new Rect(0.0f, 0.0f, www.texture.width, www.texture.height), Vector2.one * 0.5f, 56);
					_icon.sprite = sprite;			
					this.gameObject.SetActive(true);
				}
				catch (Exception ec)
				{
					Debug.Log("BxAds image download error: " + ec.ToString());
				}
			}
			www.Dispose();
		}
		#endif
	#endif

	#endregion
}
