/*
 * Floating coin-amount label: Show moves it to a screen position, writes the signed amount and
 * fires the SHOW animation trigger.
 */
using UnityEngine;

public class UiCoinBoost : MonoBehaviour
{

	public GameObject coin;
	public GameObject text;
	public Animator anim;
	// Use this for initialization
	void Start ()
	{
		coin.SetActive(false);

	}

	public void Show (int amount, Vector3 pos)
	{
		GetComponent<RectTransform>().position=pos;
		// Only positive amounts get a "+". Zero and negatives print as is, e.g. -500 shows "-500".
		if (amount > 0)
		{
			text.GetComponent<UnityEngine.UI.Text>().text = "+" + amount.ToString();

		}
		else
		{
			text.GetComponent<UnityEngine.UI.Text>().text = amount.ToString();

		}

		anim.SetTrigger("SHOW");
	}
}
