using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fade over the start of a run: the black image clears over the fade time.
/// </summary>
public class UiFadeout : MonoBehaviour
{
	[SerializeField] private Image _image;
	[SerializeField] private float _fadeTime = 1f;

	private float _timer;

	public void Init()
	{
		_timer = _fadeTime;
		_image.gameObject.SetActive(true);
		_image.color = new Color(0f, 0f, 0f, 1f);
	}

	void Update()
	{
		if (_timer > 0f)
		{
			// Unscaled, as the countdown holds the game time.
			_timer -= Time.unscaledDeltaTime;
			_image.color = new Color(0f, 0f, 0f, Mathf.Clamp01(_timer / _fadeTime));
			if (_timer <= 0f)
			{
				_image.gameObject.SetActive(false);
			}
		}
	}
}
