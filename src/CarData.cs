/*
 * Describes one car: serialized base stats, prices and upgrade caps, plus accessors for the
 * player's saved state. Upgrade levels and purchase state go through DataController.instance keyed
 * by model. Paint, colour-picker position, health and repair state live in PlayerPrefs under keys
 * prefixed with name. Derived stats and upgrade prices are recomputed from the current levels on
 * every read, so they change as soon as an increase method runs.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;


[Serializable]
public class CarData
{
   	public string name="defalut name";
	public string model;	
	[NonSerialized]
	public int index;
	public int price; 
	public int diamondsPrice;
	public int allUpgradePrice;
	public float allUpgradediscount=50;
	public int colorPrice=10000;
	public bool hasExtraLife;

	public Rarity rarity;
	public float maxSpeed;
	public float braking;
	public float handling;
	public float acceleration;

	public float maxHealthValue=100;
	public float allRepariTime=100;
	public float allRepariPrice=100;

	public float fixedConsume=15;
	public float collisionConsume=5;

	public float baseFuel=100f;
	[Tooltip("每帧掉油量")]
	public float baseFuelConsumption=0.02f;

	public int maxSpeedMaxUpgrades;
	public int brakingMaxUpgrades;
	public int handlingMaxUpgrades;
	public int accelerationMaxUpgrades;

	public int engineSoundID;
	public float enginePitchModifier;

	public bool iswholemodel;
	public Vector2 originalColorPointPos;
	public Color originalColor;

	public void increaseAccelerationUpgradeLevel()
	{
		DataController.instance.increaseAccelerationUpgradeLevel(model);

	}

	public void increaseBrakingUpgradeLevel()
	{
		DataController.instance.increaseBrakingSpeedUpgradeLevel(model);

	}

	/// <summary>
	/// Handling upgrades go through DataController's strafe-speed method.
	/// </summary>
	public void increaseHandlingUpgradeLevel()
	{
		DataController.instance.increaseStrafeSpeedUpgradeLevel(model);

	}

	public void increaseMaxSpeedUpgradeLevel()
    {
		DataController.instance.increaseMaxSpeedUpgradeLevel(model);
	}

	public int accelerationUpgradeLevel
	{
		get
		{
			return DataController.instance.getAccelerationUpgradeLevelForCar(model);
		}
	}

	public int brakingUpgradeLevel
	{
		get
		{
			return DataController.instance.getBrakingUpgradeLevelForCar(model);
		}
	}

	public int handlingUpgradeLevel
	{
		get
		{
			return DataController.instance.getHandlingUpgradeLevelForCar(model);
		}
	}

	/// <summary>
	/// A car with both prices at zero reads as purchased whatever DataController reports; the
	/// setter still records the value for the model.
	/// </summary>
	public bool isPurchased
	{
		get
		{
			if((price==0&&diamondsPrice==0)||DataController.instance.isCarPurchased(model))
				return true;
			else
            {
				return false;
            }
		}
		set
		{
			DataController.instance.setCarPurchased(model, value);
		}
	}

	/// <summary>
	/// Only the presence of the X key decides between the saved point and originalColorPointPos;
	/// the setter writes both coordinates as strings.
	/// </summary>
	public Vector2 ColorPointPos
    {
		get
        {
			string strX = PlayerPrefs.GetString(this.name+ "colorPointPos_X","NULL");
			if (strX=="NULL")
            {
				return originalColorPointPos;
			}
			else
            {
				float x = float.Parse(strX);
				float y = float.Parse(PlayerPrefs.GetString(this.name + "colorPointPos_Y"));
				return new Vector2(x, y);
			}
        }
		set
        {
			PlayerPrefs.SetString(this.name + "colorPointPos_X", value.x.ToString());
			PlayerPrefs.SetString(this.name + "colorPointPos_Y", value.y.ToString());

		}
    }
	/// <summary>
	/// Same scheme as ColorPointPos: a missing red key returns originalColor, and alpha is not
	/// stored, so a saved colour reads back with Color's default alpha of 1.
	/// </summary>
	public Color CarColor
    {
		get
        {
			string strR = PlayerPrefs.GetString(this.name + "color_R","NULL");
			if (strR == "NULL")
			{
				return originalColor;
			}
			else
			{
				float r = float.Parse(strR);
				float g = float.Parse(PlayerPrefs.GetString(this.name + "color_G"));
				float b = float.Parse(PlayerPrefs.GetString(this.name + "color_B"));
				return new Color(r, g, b);
			}
		}
		set
        {
			PlayerPrefs.SetString(this.name + "color_R", value.r.ToString());
			PlayerPrefs.SetString(this.name + "color_G", value.g.ToString());
			PlayerPrefs.SetString(this.name + "color_B", value.b.ToString());
		}
    }

	/// <summary>
	/// 999999 marks an unsaved value and yields maxHealthValue; writes are clamped to
	/// 0..maxHealthValue, so setting 120 with a max of 100 stores 100.
	/// </summary>
	public float CurrentHealthValue
	{
		get
		{
			float value = PlayerPrefs.GetFloat(this.name + "currentHealthVaue",999999);
			if (value == 999999)
			{
				return maxHealthValue;
			}
			else
			{ 
				return value;
			}
		}
		set
		{
			PlayerPrefs.SetFloat(this.name + "currentHealthVaue", Mathf.Clamp(value, 0, maxHealthValue));
		}
	}

	/// <summary>
	/// Seconds elapsed since the time saved by SetRepariTime, or 0 if none was saved; a start of
	/// 10:00:00 read at 10:01:30 gives 90.
	/// </summary>
	public int RepariTime
	{
		get
		{
			string strLastTime = PlayerPrefs.GetString(this.name + "lastRepariTime","NULL");
			if (strLastTime=="NULL")
			{
				return 0;
			}
			else
			{
				// Parsed with the invariant culture, matching the DateTime.ToString used in
				// SetRepariTime, so a change of device locale still reads it.
				DateTime repairStart = System.Convert.ToDateTime(strLastTime, System.Globalization.CultureInfo.InvariantCulture);
				DateTime timeNow = System.DateTime.Now;
				return (int)(timeNow - repairStart).TotalSeconds;
			}
		}
	}

	public void SetRepariTime(DateTime time)
    {
		PlayerPrefs.SetString(this.name + "lastRepariTime",time.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

	/// <summary>
	/// An absent key (-1) and any stored value other than 1 both read as false.
	/// </summary>
	public bool isReparing
	{
		get
		{
			int stored = PlayerPrefs.GetInt(this.name + "isRepari",-1);
			if (stored == -1)
			{
				return false;
			}
			else
			{
				if (stored==1)
				{
					return true;
				}
				else
                {
					return false;

				}

			}
		}
		set
		{
			if (value==true)
			{
				PlayerPrefs.SetInt(this.name + "isRepari",1);
			}
			else
			{
				PlayerPrefs.SetInt(this.name+ "isRepari", 0);
			}
		}
	}

	/// <summary>
	/// Builds a fresh CarTire on each read, always with folder "0".
	/// </summary>
	public CarTire lowPolyTires
	{
		get
		{
			CarTire tires = new CarTire();
			tires.folder = "0";
			return tires;
		}
	}

	public int maxSpeedUpgradeLevel
	{
		get
		{
			return DataController.instance.getMaxSpeedUpgradeLevelForCar(model);
		}
	}

	/// <summary>
	/// Integer division runs before the /100f, then the sum is floored to hundreds. With price
	/// 20000 at level 2: 1000 + 400 = 1400, stays 1400, plus 1000 plus 700 gives 3100. A diamond
	/// car scales diamondsPrice by 1000 first, so 5 diamonds at level 0 gives 250, floored to 200,
	/// plus 700 = 900.
	/// </summary>
	public int upgradeAccelerationPrice
	{
		get
		{
			if (diamondsPrice>0)
            {
				return Mathf.FloorToInt((diamondsPrice * 1000 / 20 + accelerationUpgradeLevel * diamondsPrice * 1000 / 100) / 100f) * 100 + accelerationUpgradeLevel * 500 + 700;
			}
			else
            {
				return Mathf.FloorToInt((price / 20 + accelerationUpgradeLevel * price / 100) / 100f) * 100 + accelerationUpgradeLevel * 500 + 700;
			}
		}
	}

	/// <summary>
	/// Same formula as upgradeAccelerationPrice, driven by brakingUpgradeLevel.
	/// </summary>
	public int upgradeBrakingPrice
	{
		get
		{
			if (diamondsPrice > 0)
			{
				return Mathf.FloorToInt((diamondsPrice * 1000 / 20 + brakingUpgradeLevel * diamondsPrice * 1000 / 100) / 100f) * 100 + brakingUpgradeLevel * 500 + 700;
			}
			else
			{
				return Mathf.FloorToInt((price / 20 + brakingUpgradeLevel * price / 100) / 100f) * 100 + brakingUpgradeLevel * 500 + 700;
			}
		}
	}

	/// <summary>
	/// Each acceleration level adds 3 (100 * 0.03) to the base.
	/// </summary>
	public float upgradedAcceleration
	{
		get
		{
			return acceleration + accelerationUpgradeLevel * 100f * 0.03f;
		}
	}

	/// <summary>
	/// Base plus 1 plus 3 per allowed level; with acceleration 10 and 5 max upgrades this is 26,
	/// while full upgrade reaches 25.
	/// </summary>
	public float upgradedAcceleration_end
	{
		get
		{
			return acceleration + 1f + accelerationMaxUpgrades * 100f * 0.03f;
		}
	}

	/// <summary>
	/// Each braking level adds 3.6; handling uses the same step.
	/// </summary>
	public float upgradedBraking
	{
		get
		{
			return braking + brakingUpgradeLevel * 120f * 0.03f;
		}
	}

	/// <summary>
	/// Base plus 4 plus 7.5 per allowed level; handling's end value has the same shape.
	/// </summary>
	public float upgradedBraking_end
	{
		get
		{
			return braking + 4f + brakingMaxUpgrades * 250f * 0.03f;
		}
	}



	public float upgradedHandling
	{
		get
		{
			return handling + handlingUpgradeLevel * 120 * 0.03f;
		}
	}

	public float upgradedHandling_end
	{
		get
		{
			return handling + 4f + handlingMaxUpgrades * 250f * 0.03f;
		}
	}

	/// <summary>
	/// Each max-speed level adds 4.5, while the end value below adds 4 plus 7.8 per allowed level.
	/// </summary>
	public float upgradedMaxSpeed
	{
		get
		{
			return (maxSpeed + maxSpeedUpgradeLevel * 150 * 0.03f);
		}
	}

	public float upgradedMaxSpeed_end
	{
		get
		{
			return maxSpeed + 4f + maxSpeedMaxUpgrades * 260f * 0.03f;
		}
	}


	public int upgradeHandlingPrice
	{
		get
		{
			if (diamondsPrice > 0)
			{
				return Mathf.FloorToInt((diamondsPrice * 1000 / 20 + handlingUpgradeLevel * diamondsPrice * 1000 / 100) / 100f) * 100 + handlingUpgradeLevel * 500 + 700;
			}
			else
			{
				return Mathf.FloorToInt((price / 20 + handlingUpgradeLevel * price / 100) / 100f) * 100 + handlingUpgradeLevel * 500 + 700;
			}
		}
	}

	public int upgradeMaxSpeedPrice
	{
		get
		{
			if (diamondsPrice > 0)
			{
				return Mathf.FloorToInt((diamondsPrice * 1000 / 20 + maxSpeedUpgradeLevel * diamondsPrice * 1000 / 100) / 100f) * 100 + maxSpeedUpgradeLevel * 500 + 700;
			}
			else
			{
				return Mathf.FloorToInt((price / 20 + maxSpeedUpgradeLevel * price / 100) / 100f) * 100 + maxSpeedUpgradeLevel * 500 + 700;
			}
		}
	}

	/// <summary>
	/// Writes each cap straight into PlayerPrefs under per-model keys rather than through
	/// DataController; CheckIsAllMax reads the same keys.
	/// </summary>
	public void SetAllMax()
    {
		PlayerPrefs.SetInt("carAcceleration_" + model, accelerationMaxUpgrades);
		PlayerPrefs.SetInt("carBrakingSpeed_" + model, brakingMaxUpgrades);
		PlayerPrefs.SetInt("carStrafeSpeed_" + model, handlingMaxUpgrades);
		PlayerPrefs.SetInt("carMaxSpeed_" + model, maxSpeedMaxUpgrades);
	}

	/// <summary>
	/// A missing key counts as level 0, so an unsaved car is all-max only when every cap is 0 or
	/// below.
	/// </summary>
	public bool CheckIsAllMax()
    {
		if(PlayerPrefs.GetInt("carAcceleration_" + model, 0)>=accelerationMaxUpgrades&&
			PlayerPrefs.GetInt("carBrakingSpeed_" + model, 0) >= brakingMaxUpgrades&&
			PlayerPrefs.GetInt("carStrafeSpeed_" + model, 0) >= handlingMaxUpgrades&&
			PlayerPrefs.GetInt("carMaxSpeed_" + model, 0) >= maxSpeedMaxUpgrades)
        {
			return true;
        }
		return false;
    }


}
