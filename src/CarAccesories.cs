using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bike's paint and upgrade parts: the colour and upgrade levels saved for its type are put on the
/// bike when it wakes.
/// </summary>
public class CarAccesories : MonoBehaviour
{
	public Color DefaultColor;

	public List<Color> PaintsColors;

	/// <summary>
	/// The painted body.
	/// </summary>
	[SerializeField] private Renderer _body;

	void Awake()
	{
		loadUpgrades();
		SetCarColor(Configuration.Instance.Bike.GetCarColorRGB(GetComponent<CarController>().getCarType()));
	}

	public void SetCarColor(Color color)
	{
		_body.material.color = color;
	}

	public void loadUpgrades()
	{
		CarController car = GetComponent<CarController>();
		BikeConfiguration_like bike = Configuration.Instance.Bike;
		car.Engine.level = bike.GetAccesory(car.getCarType(), eAccesory.Speed);
		car.Handling.level = bike.GetAccesory(car.getCarType(), eAccesory.Handling);
		car.BreakSystem.level = bike.GetAccesory(car.getCarType(), eAccesory.Brake);
		car.getNitro().level = bike.GetAccesory(car.getCarType(), eAccesory.Nitro);
	}
}
