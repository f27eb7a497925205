/*
 * Holds the game's texts as arrays indexed by a language number: 0 for English and 1 for Russian.
 * Awake sets that number from the system language and hands the matching tutorial texts to
 * TutorialController, while other controllers index the public arrays with langNum. createMissions
 * fills each mission text's {0} with the matching limit from the MissionController on the same
 * object. createMissionNum builds the numbered captions for the same missions.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The texts of the game, one entry per language: 0 English, 1 Russian.
/// </summary>
public class LanguageController : MonoBehaviour {

	/// <summary>
	/// Static and shared by every reader. It is 0 until Awake runs, so texts read before then come
	/// out in English.
	/// </summary>
	public static int langNum = 0;

	public static string[] buyS = { "Buy for ", "Купить за " };
	public static string[] sellS = { "Sell for ", "Продать за " };
	public static string[] noSellS = { "These wagons came with the train and can't be sold", "Эти вагоны пришли с поездом, их нельзя продать" };
	public static string[] noBuyS = { "A train can't have more than 10 wagons", "В поезде не может быть больше 10 вагонов" };
	public static string[] noMoneyS = { "Not enough money", "Недостаточно денег" };
	public static string[] showAdsS = { "Watch a video to unlock this train?", "Посмотреть видео, чтобы открыть этот поезд?" };
	public static string[] buyTrainS = { "Buy this train?", "Купить этот поезд?" };
	public static string[] curMissionsS = { "Mission", "Задание" };
	public static string[] missionsS = { "Missions", "Задания" };
	public static string[] missionCompletedS = { " completed!", " выполнено!" };
	public static string[] engineS = { "Engine", "Двигатель" };
	public static string[] stopS = { "Brakes", "Тормоза" };
	public static string[] brakeS2 = { "Emergency brake", "Экстренный тормоз" };
	public static string[] wagonS = { "Wagons", "Вагоны" };
	public static string[] wagonReserveS = { "Reserved", "Плацкарт" };
	public static string[] wagonCoupeS = { "Coupe", "Купе" };
	public static string[] wagonSvS = { "SV", "СВ" };
	public static string[] kmS = { " km", " км" };

	/// <summary>
	/// Entry i is mission i + 1; {0} is its target.
	/// </summary>
	static string[][] missionS = {
		new string[] {
			"Stop at {0} stations", "Drive {0} km", "Carry {0} passengers", "Buy an upgrade",
			"Sound the horn {0} times", "Turn on the wipers", "Use the emergency brake", "Reach a speed of {0}",
			"Have ${0}", "Stop at {0} stations in a row without a fine", "Unlock the second train", "Pass a station without stopping",
			"Have ${0}", "Fit an engine, brakes and an emergency brake of level 3", "Make up a train of {0} wagons", "Carry {0} passengers",
			"Have ${0}", "Drive {0} km", "Stop at {0} stations", "Have ${0}"
		},
		new string[] {
			"Остановись на {0} станциях", "Проедь {0} км", "Перевези {0} пассажиров", "Купи улучшение",
			"Подай гудок {0} раз", "Включи дворники", "Используй экстренный тормоз", "Разгонись до скорости {0}",
			"Накопи ${0}", "Остановись на {0} станциях подряд без штрафа", "Открой второй поезд", "Проедь станцию без остановки",
			"Накопи ${0}", "Поставь двигатель, тормоза и экстренный тормоз уровня 3", "Собери поезд из {0} вагонов", "Перевези {0} пассажиров",
			"Накопи ${0}", "Проедь {0} км", "Остановись на {0} станциях", "Накопи ${0}"
		}
	};

	/// <summary>
	/// Both languages keep eight tutorial steps in the same order, because TutorialController
	/// receives whichever array Awake picks.
	/// </summary>
	static string[][] tutorS = {
		new string[] {
			"Open the doors to let the passengers in",
			"Passengers pay their fares as they board. Watch the passengers on the train, the passengers carried, the distance and your money. Tap to go on",
			"Close the doors before you leave",
			"Sound the horn before departure",
			"Push the lever up to start",
			"A station is ahead: pull the lever down to slow down and stop at it",
			"Too fast! Use the emergency brake",
			"Open the doors to let the passengers out and in"
		},
		new string[] {
			"Открой двери, чтобы впустить пассажиров",
			"Пассажиры платят за проезд при посадке. Следи за пассажирами в поезде, перевезёнными пассажирами, расстоянием и деньгами. Нажми, чтобы продолжить",
			"Закрой двери, прежде чем отправиться в путь",
			"Дай гудок перед отправлением",
			"Отправляйся, направив рычаг вверх",
			"Впереди станция: опусти рычаг, чтобы затормозить и остановиться у неё",
			"Слишком быстро! Используй экстренный тормоз",
			"Открой двери, чтобы выпустить пассажиров и впустить новых"
		}
	};

	void Awake () {
		// As the earlier version chose: Russian for a Russian system, English otherwise.
		langNum = Application.systemLanguage == SystemLanguage.Russian ? 1 : 0;

		// The tutorial texts are replaced at each Awake, so a later Awake with another system
		// language switches them too.
		TutorialController.tutorText = tutorS[langNum];
	}

	public List<string> createMissions()
	{
		// The limits come from the MissionController on this same GameObject.
		List<int> limits = GetComponent<MissionController>().missionLimits;
		List<string> missions = new List<string>();

		// The loop runs over the texts, so limits needs at least 20 entries or limits[i] throws.
		// Texts without {0} ignore their limit, e.g. "Buy an upgrade".
		for (int i = 0; i < missionS[langNum].Length; i++)
		{
			// For i = 1 in English with a limit of 5, the result is "Drive 5 km".
			missions.Add(string.Format(missionS[langNum][i], limits[i]));
		}

		return missions;
	}

	public List<string> createMissionNum()
	{
		List<string> missionNum = new List<string>();

		// Numbering starts at 1, giving "Mission 1" to "Mission 20" in English.
		for (int i = 1; i <= missionS[langNum].Length; i++)
		{
			missionNum.Add(curMissionsS[langNum] + " " + i);
		}

		return missionNum;
	}
}
