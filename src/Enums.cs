/// <summary>
/// Enumerations shared by the controllers: train, door, video and screen states, the confirmation
/// box's pending deed, and the store products, whose lower-cased names Purchaser uses as product
/// ids.
/// </summary>
public class Enums {

	public enum TrainState { None, Move, Stop, Station, StopAll }

	public enum DoorState { None, Opened, Closed }

	public enum VideoType { None, Choose, CompletedChoose }

	/// <summary>
	/// What the confirmation box's yes does; ScreenController reads it.
	/// </summary>
	public enum ShowBox { None, BuyEngine, BuyStop, BuyWagon, BuyBrake, SellWagon, ChooseTrain, BuyTrain, ShowMission }

	public enum ScreenState { StartScreen, ChooseScreen, GameScreen, PrefsScreen, ShopScreen, MissionScreen, MissionComplete, MissionNext }

	public enum BuyProduct { NoAds, Money50K, Money250K, Money1000K, TrainEngine, TrainStop, TrainBrake, TrainWagon }

	public enum BuyState { Buy, Nomoney }
}
