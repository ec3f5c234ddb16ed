/*
 * Shows a badge with the player's pending challenge notification count, asking the challenges web
 * service once when the object starts. The reply arrives in a callback that updates the badge only
 * when the object still exists and the request returned no error.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiModeSelection_NotificationsCount : MonoBehaviour {

    [SerializeField]
    private GameObject _challengesCountContainer;

    
    [SerializeField]
    private GameObject _challengesMask;

    [SerializeField]
    private Text _challengesCount;

    private ChallengesWebService_like _challengesWebService;

	/// <summary>
	/// Cleared in OnDestroy so a reply that arrives after this object is destroyed does not touch
	/// its UI elements.
	/// </summary>
	private bool _active=true;

    // Use this for initialization
	void Start () 
	{
		showChallengesNotice();
	}

    void OnDestroy()
    {
        _active=false;
    }

    private void showChallengesNotice()
    {
      
        Debug.Log("showChallengesNotice");
        
        _challengesWebService=Main.Instance.ChallengesWebService;
        
        string playerId=Configuration.Instance.GetLocalBxPlayerId();
        // With no local player id no request is sent and the badge keeps its editor state.
        if(playerId!=string.Empty)
        {
            _challengesWebService.GetNotificationsCount(playerId, (VELMENIX.ChallangeMatchmaking.Model.NotificationCount notifications, VELMENIX.Social.Model.VELMENIXError error) => {
                if(_active && error==null)
                {
                    // A count of zero hides the container, but the text is still set to "0".
                    _challengesCountContainer.SetActive(notifications.Count>0);
                    _challengesCount.text=notifications.Count.ToString();
                }
            });
        }
        
    }

}
