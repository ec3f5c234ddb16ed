/*
 * Models an upgradeable engine and its gearbox. Force and the RPM limit are scaled by the
 * inherited upgrade factor, and maxRPM is also scaled by the nitro factor. The gear ratios and
 * wheel ratio convert between wheel speed in m/s, engine RPM and top speed in km/h. ShiftGears
 * reads the RPM field and picks a new currentGear from the speed.
 */
using UnityEngine;


[System.Serializable]
public class Engine : Upgradeable
{
	[SerializeField]
	private float _force;

	[SerializeField]
	private float _maxRPM;

	public float[] gearRatios;

	public int currentGear;
	
	public float RPM;

	public float minRPM;
	
	private float _wheelRatio;
	
	private float _nitroForce;

	public float NitroFactor {
		set {
			this._nitroForce = value;
		}
	}

	public float OriginalMaxRPM {
		get { 
			return this._maxRPM;
		}
	}

	public float maxRPM {
		get {
			// For example, 5000 base RPM, upgrade factor 1.2 and nitro 0.5 give 5000 * 1.2 * 1.5 =
			// 9000.
			return _maxRPM * this.upgradeFactor * (1 + this._nitroForce);
		}
	}

	public float force {
		get {
			return _force * this.upgradeFactor;
		}
	}

	public float WheelRatio {
		set {
			this._wheelRatio = value;
		}
	}
	
	public float getLevel() {
		// Top speed in km/h at the current upgrade, without nitro; the next two methods use the
		// maximum and the next upgrade factors instead.
		return _maxRPM * this.upgradeFactor * GetWheelGearRatioKMH();
	}

	public float getMaxLevel() {
		return _maxRPM * this.maxUpgradeFactor * GetWheelGearRatioKMH();
	}
	
	public float getNextLevel() {
		return _maxRPM * this.nextUpgradeFactor * GetWheelGearRatioKMH();
	}
	
	/**Me da el RPM del motor en la marcha "gearIndex" 
	 * con la velocidad de la rueda "velMS" (en m/s)*/
	public float CalcEngineRPM(int gearIndex, float velMS)
	{
		//Ratio RPM/(m/s)
		float wheelRPM = velMS/_wheelRatio;
		//Le aplico el ratio
		return wheelRPM*60*gearRatios[gearIndex];
	}
	
	/// <summary>
	/// Upshifts to the lowest gear index whose RPM at this speed is below maxRPM, or downshifts to
	/// the highest index whose RPM is above minRPM. The shiftGear message goes out only when a gear
	/// is chosen, and nothing changes if none fits.
	/// </summary>
	public void ShiftGears(float velMS)
	{
		//Subida
		if(RPM >= maxRPM)
		{
			for (int i=0; i < gearRatios.Length; i++)
			{
				if (CalcEngineRPM(i,velMS)<maxRPM)
				{
					currentGear = i;
					
					//Aviso que he cambiado
					GameMessenger.Broadcast(GameMessageType.shiftGear);

					return;
				}
			}
		}
		//Bajada
		if(RPM <= minRPM)
		{
			for (int i=gearRatios.Length-1; i >= 0; i--)
			{
				if (CalcEngineRPM(i,velMS)>minRPM)
				{
					currentGear = i;
                    
					//Aviso que he cambiado
					GameMessenger.Broadcast(GameMessageType.shiftGear);

					return;
				}
			}
		}
		
	}

	public float GetMaxKPH()
	{
		// Inverts CalcEngineRPM in the last gear: maxRPM 6000, last ratio 3 and wheel ratio 2 give
		// 2000 * 2 * 60 * 0.001 = 240 km/h.
		return (maxRPM/gearRatios[gearRatios.Length-1])*_wheelRatio*60*0.001f;
	}

	public void SetMaxKPH(float pMaxKPH)
	{
		float actual = (maxRPM/gearRatios[gearRatios.Length-1])*_wheelRatio*60*0.001f;
		// Scaling every ratio by current / target divides the top speed by that factor, so
		// GetMaxKPH afterwards returns pMaxKPH.
		float factor = actual/pMaxKPH;
		for(int i=0;i<gearRatios.Length;i++)
		{
			gearRatios[i] *= factor;
		}
	}

    public float getInstantForce()
    {
        // Force falls linearly from full at minRPM to 35% at maxRPM, so halfway between them it is
        // 67.5%. Lerp clamps any RPM outside that range to the ends.
        return Mathf.Lerp(1.0f, 0.35f, (RPM - minRPM) / (maxRPM - minRPM)) * force;
    }


	///<summary>Devuelve la relacion Wheel/Gear en Km/H</summary>
	private float GetWheelGearRatioKMH()
	{
		return (_wheelRatio/gearRatios[gearRatios.Length-1])*60*0.001f;
	}

}
