using UnityEngine;
using UnityEngine.UI;

public class Train {

	/// <summary>
	/// The controls of the chosen cabin, looked up by startTrain.
	/// </summary>
	public class Cabin {
		public GameObject cabin;
		public Slider speedSlider;
		public GameObject emergencyStop;
		public GameObject speedArrow;
		public GameObject tahoArrow;
		public GameObject doors;
		public GameObject share;
		public GameObject beep;
		public GameObject wiper;
		public GameObject wiper1;
		public GameObject wiper2;
		public GameObject setPrefs;
		public GameObject redDoor;
		public GameObject greenDoor;
		public GameObject displayStop;
		public GameObject displayPlace;
		public GameObject displayPassed;
		public GameObject display;
	}

	/// <summary>
	/// A train's fitted levels (0-based) and wagons, saved as JSON under "trainprefs" + train.
	/// </summary>
	[System.Serializable]
	public class Prefs {
		public int wagonReserve;
		public int wagonCoupe;
		public int wagonSV;
		public int currentEngine;
		public int currentStop;
		public int currentBrake;
	}

	/// <summary>
	/// Passengers who boarded at the last station, per wagon type.
	/// </summary>
	[System.Serializable]
	public class Pass {
		public int wagonReservePass;
		public int wagonCoupePass;
		public int wagonSVPass;
	}

	[System.Serializable]
	public class WagonSprite {
		public Sprite wagonReserve;
		public Sprite wagonCoupe;
		public Sprite wagonSV;
	}

	[System.Serializable]
	public class LockedSprite {
		public Sprite engineLocked;
		public Sprite engineOpen;
		public Sprite stopLocked;
		public Sprite stopOpen;
		public Sprite brakeLocked;
		public Sprite brakeOpen;
		public Sprite wagonLocked;
		public Sprite wagonOpen;
	}

	/// <summary>
	/// Acceleration per frame in three speed bands, below each limit.
	/// </summary>
	[System.Serializable]
	public class Engine {
		public float slowSpeed;
		public float slowSpeedLimit;
		public float middleSpeed;
		public float middleSpeedLimit;
		public float highSpeed;
		public float highSpeedLimit;
	}

	/// <summary>
	/// Braking per frame in the engine's three speed bands.
	/// </summary>
	[System.Serializable]
	public class Stop {
		public float slowStop;
		public float middleStop;
		public float highStop;
	}

	/// <summary>
	/// Braking per frame while the emergency button is held.
	/// </summary>
	[System.Serializable]
	public class Brake {
		public float emergencyStop;
	}

	[System.Serializable]
	public class Sprites {
		public Sprite ic_passtravel;
		public Sprite ic_passtrain;
		public Sprite ic_km;
		public Sprite ic_wagons;
		public Sprite ic_money;
		public Sprite chooseLocked;
		public Sprite chooseOpen;
		public Color textColor = Color.black;
	}

	/// <summary>
	/// Store parts owned, as Purchaser reports them.
	/// </summary>
	[System.Serializable]
	public class BuyedPrefs {
		public bool engineBuyed;
		public bool stopBuyed;
		public bool brakeBuyed;
		public bool wagonBuyed;
	}
}
