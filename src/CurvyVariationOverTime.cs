using UnityEngine;

/// <summary>
/// Bends the world around its target over time: the bend sways between its limits along a sine.
/// Nothing is drawn here, so the bend is only kept.
/// </summary>
public class CurvyVariationOverTime : MonoBehaviour
{
	[SerializeField] private Vector2 _maxCurvature = new Vector2(0.002f, 0.001f);
	[SerializeField] private float _period = 40f;

	private float _time;
	private Vector2 _curvature;

	public GameObject Target { get; set; }

	public void Reset()
	{
		_time = 0f;
		_curvature = Vector2.zero;
	}

	void Update()
	{
		if (Target == null)
		{
			return;
		}
		_time += Time.deltaTime;
		float phase = Mathf.Sin(_time * 2f * Mathf.PI / _period);
		_curvature = new Vector2(_maxCurvature.x * phase, _maxCurvature.y * Mathf.Abs(phase));
	}
}
