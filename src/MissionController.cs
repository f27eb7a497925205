/*
 * Tracks a fixed sequence of missions whose progress is stored in PlayerPrefs as one
 * JSON-serialized Mission per key, "mission1" to "missionN", where N is the count of
 * missionLimits. Start loads localized texts and labels the mission menu, then migrates older
 * saves and fills empty entries; that chain ends in checkMission, which picks the first incomplete
 * mission as current. Game code reports progress through startMission, which accepts only the
 * current mission and adds to or recomputes its value. On reaching its limit it saves the mission
 * and calls setMissionComplete, which refreshes the menu and logs an analytics event. The hide
 * methods then either restart train motion or lead on to the next-mission screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class MissionController : MonoBehaviour {
	
	/// <summary>
	/// Target value per mission, indexed by mission number minus one; its Count sets missionCount.
	/// </summary>
	public List<int> missionLimits = new List<int>();
	/// <summary>
	/// Used by checkMission: index 0 for a saved mission, 1 for the current one, 2 for a completed
	/// one.
	/// </summary>
	public List<Sprite> iconMission = new List<Sprite>();
	/// <summary>
	/// When set, Start replaces every limit with 1.
	/// </summary>
	public bool debugMode;
	
	// Local variables:
	[System.Serializable]
	public class Mission {
		public bool completed;
		public int value;
		/// <summary>
		/// -1 means no baseline has been recorded yet; missions 2 and 18 store a countkm reading
		/// here so their value is the distance since then.
		/// </summary>
		public int tempvalue = -1;
	}
	private Text missionText;
	/// <summary>
	/// startMission ignores reports for any other mission; only checkMission sets it.
	/// </summary>
	private int currentMission = 1;
	private int missionCount;
	private Vector3 targetPos;
	/// <summary>
	/// Both lists are indexed by mission number minus one in checkMission, showMission and
	/// setMissionComplete, so they need at least missionCount entries.
	/// </summary>
	public static List<string> missionArray = new List<string>();
	public static List<string> missionNumArray = new List<string>();

	// Use this for initialization
	private void Start () {

		missionArray = GetComponent<LanguageController>().createMissions();
		missionNumArray = GetComponent<LanguageController>().createMissionNum();

		missionText = SFun.getChildGameObject(GetComponent<ScreenController>().gameMenu,"mission_text_current").GetComponent<Text>();

		// Read before the debug reset so the rebuilt list keeps the same length.
		missionCount = missionLimits.Count;
		if (debugMode) {
			missionLimits.Clear ();
			for(int i = 0; i < missionCount; i++){
				missionLimits.Add(1);
			}
		}

		for(int i = 1; i <= missionCount; i++){
			SFun.getChildGameObject(GetComponent<ScreenController>().missionMenu,"mission_num"+i).GetComponent<Text>().text = i+".";
		}

		// Runs last because fixMisssion loops over missionCount, and checkMission writes to
		// missionText, so both must already be set.
		migrationMissions();

	}


	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Maps progress saved under the older numbering into the current per-mission JSON entries,
	/// e.g. old "mission2pass" becomes mission 3 and old "mission3km" becomes mission 2. It runs on
	/// every Start and removes no old keys, so an old key is migrated only while its new entry is
	/// still empty, and progress saved since is kept.
	/// </summary>
	private void migrationMissions(){

		if (PlayerPrefs.GetInt ("mission1station") != 0 && PlayerPrefs.GetString ("mission1").Equals (string.Empty)) {
			Mission m1 = new Mission ();
			m1.value = PlayerPrefs.GetInt ("mission1station");
			if (PlayerPrefs.GetInt ("mission1") != 0) {
				m1.completed = true;
			}
			string json1 = JsonUtility.ToJson (m1); 
			PlayerPrefs.SetString("mission1",json1);
		}
		if (PlayerPrefs.GetInt ("mission2pass") != 0 && PlayerPrefs.GetString ("mission3").Equals (string.Empty)) {
			Mission m3 = new Mission ();
			m3.value = PlayerPrefs.GetInt ("mission2pass");
			if (PlayerPrefs.GetInt ("mission2") != 0) {
				m3.completed = true;
			}
			string json3 = JsonUtility.ToJson (m3);
			PlayerPrefs.SetString ("mission3", json3);
		}
		if (PlayerPrefs.GetInt ("mission3km") != 0 && PlayerPrefs.GetString ("mission2").Equals (string.Empty)) {
			Mission m2 = new Mission ();
			m2.value = PlayerPrefs.GetInt ("mission3km");
			// PlayerPrefs.GetInt returns 0 for a missing key, so without an old baseline this
			// stores 0 rather than -1.
			m2.tempvalue = PlayerPrefs.GetInt ("mission3countkm");
			if (PlayerPrefs.GetInt ("mission3") != 0) {
				m2.completed = true;
			}
			string json2 = JsonUtility.ToJson (m2); 
			PlayerPrefs.SetString("mission2",json2);
		}
		// The old flag alone marks mission 8 complete with a fixed value of 150; no old progress
		// count is read.
		if (PlayerPrefs.GetInt ("mission4") != 0 && PlayerPrefs.GetString ("mission8").Equals (string.Empty)) {
			Mission m8 = new Mission ();
			m8.value = 150;
			m8.completed = true;
			string json8 = JsonUtility.ToJson (m8); 
			PlayerPrefs.SetString("mission8",json8);
		}
		if (PlayerPrefs.GetInt ("mission6beep") != 0 && PlayerPrefs.GetString ("mission5").Equals (string.Empty)) {
			Mission m5 = new Mission ();
			m5.value = PlayerPrefs.GetInt ("mission6beep");
			if (PlayerPrefs.GetInt ("mission6") != 0) {
				m5.completed = true;
			}
			string json5 = JsonUtility.ToJson (m5); 
			PlayerPrefs.SetString("mission5",json5);
		}
		if (PlayerPrefs.GetInt ("mission7stop") != 0 && PlayerPrefs.GetString ("mission7").Equals (string.Empty)) {
			Mission m7 = new Mission ();
			m7.value = PlayerPrefs.GetInt ("mission7stop");
			if (PlayerPrefs.GetInt ("mission7") != 0) {
				m7.completed = true;
			}
			string json7 = JsonUtility.ToJson (m7); 
			PlayerPrefs.SetString("mission7",json7);
		}
		if (PlayerPrefs.GetInt ("mission8st") != 0 && PlayerPrefs.GetString ("mission12").Equals (string.Empty)) {
			Mission m12 = new Mission ();
			m12.value = PlayerPrefs.GetInt ("mission8st");
			if (PlayerPrefs.GetInt ("mission8") != 0) {
				m12.completed = true;
			}
			string json12 = JsonUtility.ToJson (m12); 
			PlayerPrefs.SetString("mission12",json12);
		}
		if (PlayerPrefs.GetInt ("mission9pass") != 0 && PlayerPrefs.GetString ("mission16").Equals (string.Empty)) {
			Mission m16 = new Mission ();
			m16.value = PlayerPrefs.GetInt ("mission9pass");
			if (PlayerPrefs.GetInt ("mission9") != 0) {
				m16.completed = true;
			}
			string json16 = JsonUtility.ToJson (m16); 
			PlayerPrefs.SetString("mission16",json16);
		}
		// As with mission 8, the old flag alone gives a completed entry, here with value 1.
		if (PlayerPrefs.GetInt ("mission10") != 0 && PlayerPrefs.GetString ("mission11").Equals (string.Empty)) {
			Mission m11 = new Mission ();
			m11.value = 1;
			m11.completed = true;
			string json11 = JsonUtility.ToJson (m11); 
			PlayerPrefs.SetString("mission11",json11);
		}
		if (PlayerPrefs.GetInt ("mission11km") != 0 && PlayerPrefs.GetString ("mission18").Equals (string.Empty)) {
			Mission m18 = new Mission ();
			m18.value = PlayerPrefs.GetInt ("mission11km");
			m18.tempvalue = PlayerPrefs.GetInt ("mission11countkm");
			if (PlayerPrefs.GetInt ("mission11") != 0) {
				m18.completed = true;
			}
			string json18 = JsonUtility.ToJson (m18); 
			PlayerPrefs.SetString("mission18",json18);
		}
		if (PlayerPrefs.GetInt ("mission13station") != 0 && PlayerPrefs.GetString ("mission19").Equals (string.Empty)) {
			Mission m19 = new Mission ();
			m19.value = PlayerPrefs.GetInt ("mission13station");
			if (PlayerPrefs.GetInt ("mission13") != 0) {
				m19.completed = true;
			}
			string json19 = JsonUtility.ToJson (m19); 
			PlayerPrefs.SetString("mission19",json19);
		}
		
		// With fixnum 0 no entry is marked completed; only empty keys get a default entry.
		fixMisssion(0);
	}

	/// <summary>
	/// Writes a default Mission for each empty key, completed when its index is at most fixnum,
	/// then refreshes the display. Example: fixnum 3 with only keys 2 and 5 empty gives a completed
	/// mission 2 and an open mission 5.
	/// </summary>
	private void fixMisssion(int fixnum){

		for(int i = 1; i <= missionCount; i++){

			string savedFile = PlayerPrefs.GetString ("mission"+i);
			if (!savedFile.Equals (string.Empty)) {
				continue;
			}

			Mission voidMission = new Mission();

			if(i <= fixnum){
				voidMission.completed = true;
			}
			
			string json2 = JsonUtility.ToJson (voidMission); 
			
			PlayerPrefs.SetString("mission"+i,json2);
			
		}
		checkMission();
	}

	public void startMission(int mission, int missionValue){
		if(mission != currentMission){
			return;
		}

		string savedFile = PlayerPrefs.GetString ("mission"+mission);
		Mission missionS;
		if (!savedFile.Equals (string.Empty)) {
			missionS = JsonUtility.FromJson<Mission> (savedFile);
		} else {
			missionS = new Mission();
		}

		// For these missions the reported value is checked against the limit before any saved
		// state changes. Below the limit only the text is updated and nothing is saved. At or
		// above it, the code falls through and adds the value. Example: limit 10, report 7 shows
		// "7/10" and returns; report 12 adds 12.
		if((mission == 4 && !missionS.completed) ||
		   (mission == 8 && !missionS.completed) ||
		   (mission == 9 && !missionS.completed) ||
		   (mission == 10 && !missionS.completed) ||
		   (mission == 13 && !missionS.completed) ||
		   (mission == 15 && !missionS.completed) ||
		   (mission == 17 && !missionS.completed) ||
		   (mission == 20 && !missionS.completed))
		{
			if(missionValue < missionLimits[mission-1]){
				missionText.text = LanguageController.curMissionsS[LanguageController.langNum] + " " + mission + ": "+missionValue+"/"+missionLimits[mission-1];
				return;
			}
		}

		if (missionS.completed) {
			return;
		}

		// The baseline is taken only once, on the first report, and is kept in the saved JSON.
		if (mission == 2 || mission == 18) {
			if (missionS.tempvalue == -1) {
				missionS.tempvalue = PlayerPrefs.GetInt("countkm");
			}
		}

		// Example: baseline 40 and report 55 give value 15, replacing the old value rather than
		// adding to it.
		if (mission == 2 || mission == 18) {
			missionS.value = missionValue - missionS.tempvalue;
		} else {
			missionS.value += missionValue;
		}

		missionText.text = LanguageController.curMissionsS[LanguageController.langNum] + " " + mission + ": "+missionS.value+"/"+missionLimits[mission-1];
		
		// The completed state is saved before setMissionComplete runs. That call reaches
		// checkMission, which reads PlayerPrefs; without this save it would still see this mission
		// as open.
		if(missionS.value >= missionLimits[mission-1]){
			missionS.completed = true;
			PlayerPrefs.SetString("mission"+mission, JsonUtility.ToJson (missionS));
			setMissionComplete(mission);
		}

		string json = JsonUtility.ToJson (missionS);
		PlayerPrefs.SetString("mission"+mission,json);
	}

	/// <summary>
	/// The first pass resets icons and counts completed entries. The second pass finds the first
	/// saved entry that is not completed and makes it current.
	/// </summary>
	public void checkMission(){
		int curCompl = 0;
		for(int i = 1; i <= missionCount; i++){

			string savedFile = PlayerPrefs.GetString ("mission"+i);
			if (!savedFile.Equals (string.Empty)) {
				Mission missionS = JsonUtility.FromJson<Mission> (savedFile);

				SFun.getChildGameObject(GetComponent<ScreenController>().missionMenu,"mission"+i).GetComponent<Image>().sprite = iconMission[0];
				
				if(missionS.completed){
					SFun.getChildGameObject(GetComponent<ScreenController>().missionMenu,"mission"+i).GetComponent<Image>().sprite = iconMission[2];
					curCompl++;
				}

			}
		}

		SFun.getChildGameObject(GetComponent<ScreenController>().gameMenu,"mission_text").GetComponent<Text>().text = LanguageController.missionsS[LanguageController.langNum] + " " + curCompl+"/"+missionCount;
		
		// If every entry is complete, cur stays 1 and curMission stays null. The current-mission
		// text is then left as it was, while the next-mission text shows mission 1.
		int cur = 1;
		Mission curMission = null;
		for(int i = 1; i <= missionCount; i++){

			string savedFile = PlayerPrefs.GetString ("mission"+i);
			if (!savedFile.Equals (string.Empty)) {
				Mission missionS = JsonUtility.FromJson<Mission> (savedFile);

				if(!missionS.completed){
					cur = i;
					curMission = missionS;
					SFun.getChildGameObject(GetComponent<ScreenController>().missionMenu,"mission"+i).GetComponent<Image>().sprite = iconMission[1];
					break;

				}
			}
		}

		currentMission = cur;
		if(curMission != null) {
			missionText.text = LanguageController.curMissionsS[LanguageController.langNum] + " " + currentMission + ": " + curMission.value + "/" + missionLimits[cur-1];
		}

		SFun.getChildGameObject(GetComponent<ScreenController>().missionNext,"missionnext").GetComponent<Text>().text = missionNumArray[currentMission-1] + "\n" + missionArray[currentMission-1];
	}

	/// <summary>
	/// The complete screen is shown and the train stopped only for missions before the last one.
	/// The sound, refresh and analytics event happen for every mission.
	/// </summary>
	private void setMissionComplete(int missionNum){
		if (missionNum < missionCount) {
			GetComponent<ScreenController>().showScreen(Enums.ScreenState.MissionComplete);
			SFun.getChildGameObject (GetComponent<ScreenController> ().missionComplete, "missionnum").GetComponent<Text> ().text = missionNumArray[missionNum-1] + LanguageController.missionCompletedS[LanguageController.langNum];
			GetComponent<MainController> ().stopTrainMotion ();
		}
		// Skips Play while the clip is already playing, so the sound is not restarted.
		if (!GetComponent<MainController> ().endS.isPlaying) {
			GetComponent<MainController> ().endS.Play ();
		}
		checkMission ();
		MainController.googleAnalytics.LogEvent (new EventHitBuilder ()
			.SetEventCategory ("Game event") 
			.SetEventAction ("Mission complete") 
			.SetEventLabel ("Mission") 
			.SetEventValue (missionNum));
	}

	/// <summary>
	/// Called when the complete screen is closed. While the last mission is unsaved or open, it
	/// shows the next-mission screen and the train stays stopped until missionNextHide. Otherwise
	/// the train restarts at once.
	/// </summary>
	public void missionCompletedHide(){

		GetComponent<ScreenController>().missionComplete.SetActive(false);

		string savedFile = PlayerPrefs.GetString ("mission"+missionCount);
		Mission lastMission = null;
		if (!savedFile.Equals (string.Empty)) {
			lastMission = JsonUtility.FromJson<Mission> (savedFile);
		}
		if(lastMission == null || lastMission != null && !lastMission.completed){
			GetComponent<ScreenController>().showScreen(Enums.ScreenState.MissionNext);
		}else{
			GetComponent<MainController>().startTrainMotion();
		}
		checkMission();
	}

	public void missionNextHide(){
		GetComponent<ScreenController>().missionNext.SetActive(false);
		GetComponent<MainController>().startTrainMotion();
	}

	/// <summary>
	/// showBoxState is set before showBox, and the train is stopped while the current mission's
	/// number and text are shown.
	/// </summary>
	public void showMission(){
		ScreenController.showBoxState = Enums.ShowBox.ShowMission;
		GetComponent<MainController>().stopTrainMotion();
		GetComponent<ScreenController>().showBox(missionNumArray[currentMission-1] + "\n" + missionArray[currentMission-1]+".",false, false, true);
	}
}
