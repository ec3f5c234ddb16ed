/*
 * Keeps a screen-space label over an opponent bike. Init fills in the name and either a friend
 * avatar or a country flag, and Update follows the bike each frame. The label is hidden while the
 * opponent is behind the player on the z axis. Otherwise it switches between a detailed view that
 * shrinks with distance and a basic view shown beyond _viewDistance. Init must run before Update
 * does anything, since it sets the camera and both bikes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyInfo : MonoBehaviour
{
    [SerializeField]
    private GameObject _detailedView;

    [SerializeField]
    private GameObject _basicView;

    [SerializeField]
    private float _viewDistance;

    [SerializeField]
    private float _scaleDistance;


    [SerializeField]
    private Image _flag;
    [SerializeField]
    private Image _distantPos;

    [SerializeField]
    private Text _name;

    private GameObject _playerBike;
    private GameObject _oponentBike;
    private Vector3 _oponentPosition;
    private Camera cam;
    private Vector3 _lastScreendpos = Vector3.zero;

    public void Init(GameObject opponent)
    {
        cam = Camera.main;
        _basicView.SetActive(false);
        _detailedView.SetActive(true);
        _playerBike = Game.Instance.getPlayerBikeController().gameObject;
        // In a challenge the opponent shows the friend avatar; otherwise it shows the ghost bike's
        // country flag.
        bool isFriend = Main.Instance.GhostBikeManager.PlayChallenge;
        _oponentBike = opponent;
        GhostBikeController bike = _oponentBike.GetComponent<GhostBikeController>();
        if (bike != null)
        {
            this.SetName(bike.GetGhostBike().PlayerName);
            if (isFriend)
            {
                this.SetAvatar(Main.Instance.GhostBikeManager.FriendAvatar);
            }
            else
            {
                this.SetCountry(bike.GetGhostBike().Country);
            }
        }
    }

    private void Update()
    {
        if (_playerBike != null && _oponentBike != null)
        {
            if (_oponentBike.transform.position.z < _playerBike.transform.position.z)
            {
                _detailedView.SetActive(false);
                _basicView.SetActive(false);
            }
            else
            {
                float dist = Mathf.Abs(_oponentBike.transform.position.z - _playerBike.transform.position.z);
                Vector3 labelPos = _oponentBike.transform.position;
                // The label rises with the gap so it clears the bike at range; at a 50-unit gap it
                // sits 5.8 units above the bike's origin.
                labelPos.y = labelPos.y + (1.8f + 0.08f * dist);
                Vector3 screenPos = cam.WorldToScreenPoint(labelPos);
                // A zero last position means no frame has been placed yet, so the first frame
                // snaps into place instead of sliding in from the bottom-left screen corner.
                if (_lastScreendpos == Vector3.zero)
                {
                    _lastScreendpos = screenPos;
                }
                // Each frame the label covers 10% of the way to its target screen point, which
                // smooths jitter; the depth z is taken unsmoothed.
                screenPos.x = Mathf.Lerp(_lastScreendpos.x, screenPos.x, 0.1f);
                screenPos.y = Mathf.Lerp(_lastScreendpos.y, screenPos.y, 0.1f);
                _lastScreendpos = screenPos;
                transform.position = screenPos;
                if (_detailedView.activeSelf)
                {
                    if (dist > _scaleDistance)
                    {
                        if (dist < _viewDistance)
                        {
                            // Scale falls linearly from 1 at _scaleDistance to 0 at _viewDistance;
                            // with 20 and 100, a gap of 60 gives 40 / 80 = 0.5. Within
                            // _scaleDistance the scale keeps whatever value it last had.
                            float scale = (_viewDistance - dist) / (_viewDistance - _scaleDistance);
                            _detailedView.transform.localScale = new Vector3(scale, scale, 1);
                        }
                        else
                        {
                            _detailedView.SetActive(false);
                            _basicView.SetActive(true);
                        }
                    }
                }
                else if (_basicView.activeSelf)
                {
                    if (dist < _viewDistance)
                    {
                        _detailedView.SetActive(true);
                        _basicView.SetActive(false);
                    }
                }
                else
                {
                    // Reached after the opponent was behind and both views were hidden; the next
                    // frame then picks scaling or the basic view from the distance.
                    _detailedView.SetActive(true);
                }

            }
        }
    }

    public void SetName(string name)
    {
        _name.text = name;
    }

    private void SetCountry(string country)
    {
        Sprite s = PrefabsList.Instance.GetCountryFlag(country);
        _flag.sprite = s;
        _distantPos.sprite = s;
    }

    private void SetAvatar(Sprite s)
    {
        if(s != null)
        {
            _flag.sprite = s;
            _distantPos.sprite = s;
        }
        else
        {
            // A null avatar falls back to the flag stored under the key "default".
            Sprite defSprite = PrefabsList.Instance.GetCountryFlag("default");
            _flag.sprite = defSprite;
            _distantPos.sprite = defSprite;
        }
    }
}
