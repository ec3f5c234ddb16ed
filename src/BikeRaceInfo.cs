/// <summary>
/// One bike's line in the race table.
/// </summary>
public class BikeRaceInfo
{
	public bool IsPlayer;

	public int Position;

	public CarController Bike;
}
