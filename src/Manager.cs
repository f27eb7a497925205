/*
 * Runs an endless train ride. The object carrying this script is the camera, and it moves along +z
 * while addBlock and repeatRails place pillars, scenery, stations, traffic lights, rails and ropes
 * ahead of it and destroy whatever falls behind. Public handlers for the slider, doors, horn,
 * tutorial and menus flip shared flags such as openDoors, startMotion, stopMotion, startAddBlock
 * and startRepeatRails. Update reads those flags every frame to accelerate, coast or halt at a
 * station. Coroutines pace spawning by speed and stage the door and passenger sequences, and
 * PlayerPrefs keeps distance, passenger totals, tutorial steps and unlocks between sessions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// gameMenu holds the cabin UI. Almost every control is later found inside it by child name
    /// (display, doors, red/green, stop_button, countkm), so renaming a child in the scene breaks
    /// those lookups.
    /// </summary>
    public GameObject mainMenu, gameScreen, gameMenu, shareMenu, tutorialMenu, chooseMenu, advMenu;

    /// <summary>
    /// Templates cloned by addBlock and repeatRails. rope serves as the template for both rope
    /// lines, and house_3, road, barrier and city are not referenced in this class.
    /// </summary>
    public GameObject barrier, bridge, bush_1, bush_2, bush_3, house_1, house_2, house_3,
        house_4, house_5, lake, pillar, road, security, station, tractor, tree_1, tree_2, tree_3, tree_4, tree_5, tree_6, train, train_2, rope, traffic_light, city, stop_sign;
    /// <summary>
    /// speedSlider belongs to cabin 1 and speedSlider2 to cabin 2, selected by choose. The slider
    /// value is the target speed that speedCamera climbs toward while startMotion is set.
    /// </summary>
    public Slider speedSlider, speedSlider2;
    /// <summary>
    /// Each rail and rope line starts one sprite length past its *Start anchor. traffic_lightStart
    /// is the light that turns green on the first departure and goes back to red in Reset.
    /// </summary>
    public GameObject rails, rails2, railsStart, railsStart2, ropeStart, ropeStart2, traffic_lightStart;

    /// <summary>
    /// Counts addBlock calls since Reset, one 50-unit segment per call. Every 40th segment carries
    /// a station, and the distance display adds countObjects / 100 kilometres.
    /// </summary>
    private int countObjects = 0;
    /// <summary>
    /// Current speed in units per second. It sets the forward MoveTowards step, the needle angles,
    /// the map animation speed and the spawn intervals.
    /// </summary>
    public float speedCamera = 0;
    /// <summary>
    /// Per-frame speed change used for both acceleration and braking. It is 0.9 normally and 5
    /// after an unlocked emergencyStop, and it is put back to 0.9 whenever the startMotion branch
    /// runs or a coast finishes.
    /// </summary>
    public float speedConst = 0.9f;
    /// <summary>
    /// startAddBlock and startRepeatRails stop a second spawn coroutine chain from starting while
    /// one runs. startGame makes Update capture targetCam once, and startSoundTrain lets the
    /// passing-train sound fire only once until that train is destroyed.
    /// </summary>
    private bool startScreen = true, endGame = false, startGame = true, startAddBlock = true, startRepeatRails = true, startSoundTrain = true, firstPress = false;
    private Vector3 camStartPosition;
    /// <summary>
    /// Spawned instances are tracked per kind. addBlock destroys any whose z is behind the camera,
    /// and Reset destroys all of them and clears the lists.
    /// </summary>
    List<GameObject> allBlocks = new List<GameObject>();
    List<GameObject> allRails = new List<GameObject>();
    List<GameObject> allRails2 = new List<GameObject>();
    /// <summary>
    /// Oncoming trains kept apart from allBlocks because Update moves them toward the camera every
    /// frame.
    /// </summary>
    List<GameObject> trainArray = new List<GameObject>();
    List<GameObject> allRopes = new List<GameObject>();
    List<GameObject> allRopes2 = new List<GameObject>();
    /// <summary>
    /// Update measures the camera's distance to each entry here to light the approach display and
    /// stop the train.
    /// </summary>
    List<GameObject> stationArray = new List<GameObject>();
    /// <summary>
    /// appPassWait turns these lights green on departure when they are within 200 units ahead of
    /// the camera.
    /// </summary>
    List<GameObject> trafficLightArray = new List<GameObject>();

    /// <summary>
    /// Dial needles. Cabin 1 uses speedArrow and tahoArrow, cabin 2 the ones ending in 2.
    /// </summary>
    public GameObject speedArrow, tahoArrow, speedArrow2, tahoArrow2;

    /// <summary>
    /// StartGame sets state to 1 and Reset sets it to 0, and setLanguage only acts on 0. countKm is
    /// the stored distance loaded in chooseStart. countGames counts Back calls and picks which
    /// component handles the exit.
    /// </summary>
    private int state = 0, countKm, countGames;
    private float volumeSound = 1;

    private Animation mapAnim, skyAnim;
    /// <summary>
    /// Filled by component order in Start, so the AudioSource order on this object matters.
    /// </summary>
    private AudioSource start, stop, train_s, beep, run, closed_s, opend_s, cheer;

    private Vector3 targetCam;
    private bool startMotion = false;
    private bool stopMotion = false;
    /// <summary>
    /// True while the doors are open: at the first departure and after each station stop. While it
    /// is set, touchSlider and Update's motion are off and moveSlider pins the slider at zero.
    /// appPassWait clears it after the doors close.
    /// </summary>
    private bool openDoors = true;
    /// <summary>
    /// stopTrainStation clears this, which pauses the station proximity checks until the stopped-at
    /// station falls behind the camera and addBlock sets it again.
    /// </summary>
    private bool runTrain = true;
    /// <summary>
    /// Blocks a second door toggle while a door coroutine is still pending. appPassWait and
    /// checkPassWait set it back once their sequence ends.
    /// </summary>
    private bool startDoors = true;
    /// <summary>
    /// Gate for closeDoors. A toggle clears it, and it is set again only by checkPassWait after
    /// boarding or by a slow approach within 80 units of a station. Because of this the doors
    /// cannot be reopened between stations.
    /// </summary>
    private bool stationStop = true;
    /// <summary>
    /// Set by stationPassedWait after a station is driven through without stopping. closeTutor
    /// needs it to finish the tutor8 step.
    /// </summary>
    private bool passedStation = false;
    private bool firstTrafficLight = true;
    /// <summary>
    /// Alternates the camera and background between a raised target and a lowered one each time the
    /// camera reaches its target height, which gives a bobbing motion.
    /// </summary>
    private bool startCamMotion = true;

    /// <summary>
    /// 1 or 2. Selects the cabin, slider, needles, door indicators and tutorial variants.
    /// </summary>
    private int choose = 1;

    SpriteRenderer railsSprite, railsSprite2, ropeSprite;

    Quaternion newSpeedArrowRot;
    Quaternion newTahoArrowRot;

    Vector3 tcam, bgcam;

    int countpasstrain = 0;
    /// <summary>
    /// Held so that Reset can stop a pending boarding step before it adds passengers to a cleared
    /// counter.
    /// </summary>
    IEnumerator waitPassWaitCour;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Recorded before anything moves, because Reset returns the camera here.
        camStartPosition = this.gameObject.transform.position;
        newSpeedArrowRot = new Quaternion();
        newTahoArrowRot = new Quaternion();

        AudioSource[] allSounds = gameObject.GetComponents<AudioSource>();

        // Start needs at least eight AudioSources on this object, in this order. With fewer, the
        // index access throws and the rest of Start does not run.
        beep = allSounds[0];
        run = allSounds[1];
        start = allSounds[2];
        stop = allSounds[3];
        train_s = allSounds[4];
        closed_s = allSounds[5];
        opend_s = allSounds[6];
        cheer = allSounds[7];

        // Both animations are children of the camera object. The map clip's speed is driven later
        // from speedCamera.
        mapAnim = getChildGameObject(this.gameObject, "point").GetComponent<Animation>();
        skyAnim = getChildGameObject(this.gameObject, "sky").GetComponent<Animation>();

        // Applies the persisted unlocks to the stop button and the second-cabin button before any
        // menu is shown.
        openEmergencyStop();
        openChoose();
        // The sky clip plays at a tenth of normal speed for the whole session, independent of the
        // train.
        skyAnim["SkyAnim"].speed = 0.1f;
        skyAnim.Play();

        // state is 0 here, so the texts are localized and every tutorial panel is hidden at
        // launch.
        setLanguage(state);

        GetComponent<SendStat>().requestData(advMenu);
    }

    /// <summary>
    /// Only state 0 is handled, and any other value does nothing. A system language reported as
    /// Russian swaps the button sprites and writes Russian tutorial texts. Any other language
    /// writes English texts and leaves the sprites as they are in the scene.
    /// </summary>
    public void setLanguage(int state)
    {
        Debug.Log(Application.systemLanguage);
        switch (state)
        {
            case 0:
                if (Application.systemLanguage.ToString().Equals("Russian")) // ru меняем кнопки в приветственном экране
                {
                    getChildGameObject(mainMenu, "start").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/start_ru");
                    getChildGameObject(mainMenu, "more").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/more_ru");
                    getChildGameObject(mainMenu, "logo").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/start_logo_ru");

                    getChildGameObject(chooseMenu, "logo").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/choose_ru");

                    getChildGameObject(gameMenu, "display_cabin_passed_light").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/passed-station_ru");

                    // обучение
                    getChildGameObject(tutorialMenu, "tutor1_text").GetComponent<Text>().text = "Следи за количеством пассажиров\nв поезде, общим числом перевезенный\nпассажиров и пройденным расстоянием";
                    getChildGameObject(tutorialMenu, "tutor2_text").GetComponent<Text>().text = "Закрой двери, прежде, чем отправиться в путь";
                    getChildGameObject(tutorialMenu, "tutor2_cabin2_text").GetComponent<Text>().text = "Закрой двери, прежде, чем отправиться в путь";
                    getChildGameObject(tutorialMenu, "tutor3_text").GetComponent<Text>().text = "Дай гудок перед отправлением поезда";
                    getChildGameObject(tutorialMenu, "tutor4_text").GetComponent<Text>().text = "Оправляйся, направив рычаг вверх";
                    getChildGameObject(tutorialMenu, "tutor5_text").GetComponent<Text>().text = "Опусти рычаг вниз,\nчтобы начать тормозить\nи остановиться у станции";
                    getChildGameObject(tutorialMenu, "tutor6_text").GetComponent<Text>().text = "Открой двери, чтобы выпустить\nпассажиров, в впустить новых";
                    getChildGameObject(tutorialMenu, "tutor6_cabin2_text").GetComponent<Text>().text = "Открой двери, чтобы выпустить\nпассажиров, в впустить новых";
                    getChildGameObject(tutorialMenu, "tutor7_text").GetComponent<Text>().text = "Не забывай делиться результатами\nвождения поезда с друзьями!";
                    getChildGameObject(tutorialMenu, "tutor8_text").GetComponent<Text>().text = "Если скорость поезда слишком\nвысокая,при приближении к станции\nиспользуй кнопку экстренного торможения";
                }
                else
                { // en

                    // обучение
                    getChildGameObject(tutorialMenu, "tutor1_text").GetComponent<Text>().text = "look how many passengers\non the train, the total number of passengers\ncarried and the distance traveled";
                    getChildGameObject(tutorialMenu, "tutor2_text").GetComponent<Text>().text = "Lock the doors before hitting the road";
                    getChildGameObject(tutorialMenu, "tutor2_cabin2_text").GetComponent<Text>().text = "Lock the doors before hitting the road";
                    getChildGameObject(tutorialMenu, "tutor3_text").GetComponent<Text>().text = "Give the whistle before train departure";
                    getChildGameObject(tutorialMenu, "tutor4_text").GetComponent<Text>().text = "Start by pointing the level up";
                    getChildGameObject(tutorialMenu, "tutor5_text").GetComponent<Text>().text = "Put lever down\nto start to slow down\nand stop at the station";
                    getChildGameObject(tutorialMenu, "tutor6_text").GetComponent<Text>().text = "Open doors to release passengers\nand to allow new";
                    getChildGameObject(tutorialMenu, "tutor6_cabin2_text").GetComponent<Text>().text = "Open doors to release passengers\nand to allow new";
                    getChildGameObject(tutorialMenu, "tutor7_text").GetComponent<Text>().text = "Don’t forget to share the results\nof the driving train with friends!";
                    getChildGameObject(tutorialMenu, "tutor8_text").GetComponent<Text>().text = "If train speed is too high when\napproaching a station,\nuse the emergency brake";
                }


                // Runs for both languages, so each session starts with the passed-station display,
                // all ten tutorial panels and the tutorial menu hidden.
                getChildGameObject(gameMenu, "display_cabin_passed").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor1").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor2").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor2_cabin2").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor3").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor4").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor5").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor6").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor6_cabin2").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor7").SetActive(false);
                getChildGameObject(tutorialMenu, "tutor8").SetActive(false);

                tutorialMenu.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// When the stop is still locked (the stored value is 0), this freezes the ride and asks to
    /// unlock it. OK runs WatchVideo and Cancel brakes through detachSlider. When unlocked, it only
    /// raises the per-frame step, so coasting from speed 60 takes about 12 frames instead of about
    /// 67. The startMotion branch of Update resets the step to 0.9, so the larger step only helps
    /// while stopMotion is set.
    /// </summary>
    public void emergencyStop()
    {
        if (PlayerPrefs.GetInt("emergencystop") == 0)
        {
            // Setting startAddBlock and startRepeatRails here lets new spawn chains start when
            // motion resumes, since the running chains end once both motion flags are false.
            startMotion = false;
            stopMotion = false;
            startAddBlock = true;
            startRepeatRails = true;
            if (start.isPlaying) start.Stop();
            if (run.isPlaying) run.Stop();
            if (stop.isPlaying) stop.Stop();

            System.Action onOkButtonPressed = () =>
            {
                WatchVideo();
            };
            System.Action onCancelButtonPressed = () =>
            {
                detachSlider();
            };

            if (Application.systemLanguage.ToString().Equals("Russian"))
            { // ru
                PlatformDialog.SetButtonLabel("Посмотреть", "Отмена");
                PlatformDialog.Show(
                    "Чтобы открыть кнопку экстренной остановки необходимо посмотреть видео.",
                    PlatformDialog.Type.OKCancel,
                    onOkButtonPressed,
                    onCancelButtonPressed
                    );
            }
            else
            { // en
                PlatformDialog.SetButtonLabel("Show", "Cancel");
                PlatformDialog.Show(
                    "To open the emergency stop button is necessary to watch the video.",
                    PlatformDialog.Type.OKCancel,
                    onOkButtonPressed,
                    onCancelButtonPressed
                    );
            }
        }
        else
        {
            speedConst = 5;
        }
    }

    /// <summary>
    /// Shows the locked or unlocked sprite on the second-cabin button according to the stored
    /// choose2 flag.
    /// </summary>
    public void openChoose()
    {
        if (PlayerPrefs.GetInt("choose2") == 0)
        {
            getChildGameObject(chooseMenu, "choose2").GetComponent<Image>().sprite = Resources.Load<Sprite>("choose/ic_2_lock");
        }
        else
        {
            getChildGameObject(chooseMenu, "choose2").GetComponent<Image>().sprite = Resources.Load<Sprite>("choose/ic_2");
        }
    }


    /// <summary>
    /// The callback gets a bool. When it is true, the unlock is stored and the button sprites are
    /// refreshed. In both cases detachSlider runs afterwards, which brakes only if the doors are
    /// closed and no tutorial is showing.
    /// </summary>
    void WatchVideo()
    {
        OpenTrain.showAd((result) =>
        {
            if (result)
            {
                PlayerPrefs.SetInt("emergencystop", 1);
                openEmergencyStop();
                Debug.Log("Showed");
            }
            else
            {
                Debug.Log("Hide");
            }
            detachSlider();
        });
    }

    /// <summary>
    /// Unlike WatchVideo, success here only unlocks and refreshes the sprite. The player must tap
    /// the second cabin again to start with it.
    /// </summary>
    void WatchVideoChoose()
    {
        OpenTrain.showAd((result) =>
        {
            if (result)
            {
                PlayerPrefs.SetInt("choose2", 1);
                openChoose();
                Debug.Log("Showed");
            }
            else
            {
                Debug.Log("Hide");
            }
        });
    }

    void openEmergencyStop()
    {
        // Button.spriteState is a struct, so these are copies. The edits only take effect when
        // they are assigned back below.
        var spriteState = getChildGameObject(gameMenu, "stop_button").GetComponent<Button>().spriteState;
        var spriteState2 = getChildGameObject(gameMenu, "stop_button_cabin2").GetComponent<Button>().spriteState;
        if (PlayerPrefs.GetInt("emergencystop") == 0)
        {
            spriteState.pressedSprite = Resources.Load<Sprite>("cabin/button_stop");
            spriteState2.pressedSprite = Resources.Load<Sprite>("cabin/button_stop");
        }
        else
        {
            // When unlocked, the normal sprite is replaced too, so the button looks different from
            // the locked state even before it is pressed.
            getChildGameObject(gameMenu, "stop_button").GetComponent<Image>().sprite = Resources.Load<Sprite>("cabin/button_stop_2");
            getChildGameObject(gameMenu, "stop_button_cabin2").GetComponent<Image>().sprite = Resources.Load<Sprite>("cabin/button_stop_2");
            spriteState.pressedSprite = Resources.Load<Sprite>("cabin/button_stop_1");
            spriteState2.pressedSprite = Resources.Load<Sprite>("cabin/button_stop_1");
        }

        getChildGameObject(gameMenu, "stop_button").GetComponent<Button>().spriteState = spriteState;
        getChildGameObject(gameMenu, "stop_button_cabin2").GetComponent<Button>().spriteState = spriteState2;
    }

    /// <summary>
    /// Shows the first train and cabin with the plain display sprite, then runs the shared session
    /// setup.
    /// </summary>
    public void chooseOne()
    {
        chooseMenu.SetActive(false);
        getChildGameObject(this.gameObject, "train1").SetActive(true);
        getChildGameObject(gameMenu, "cabin1").SetActive(true);
        getChildGameObject(gameMenu, "display").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("cabin/display");
        choose = 1;
        chooseStart();
    }

    /// <summary>
    /// While locked, this only triggers the unlock flow and does not start a session.
    /// </summary>
    public void chooseTwo()
    {
        if (PlayerPrefs.GetInt("choose2") == 0)
        {
            // video
            WatchVideoChoose();
        }
        else
        {
            getChildGameObject(this.gameObject, "train2").SetActive(true);
            getChildGameObject(gameMenu, "cabin2").SetActive(true);
            getChildGameObject(gameMenu, "display").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("cabin/display_counter");
            choose = 2;
            chooseStart();
        }
    }

    /// <summary>
    /// Sets up a session once a cabin is chosen. It shows tutor1 on first run, plays the door-open
    /// sound, loads the stored kilometres and lifetime passengers, and empties the train counter.
    /// It then schedules the initial boarding and pre-builds track.
    /// </summary>
    void chooseStart()
    {
        chooseMenu.SetActive(false);
        if (PlayerPrefs.GetInt("tutor1") == 0)
        {
            showTutor("tutor1", "display", (int)(Screen.width * 0.7), (int)(Screen.width * 0.2));
        }
        if (!opend_s.isPlaying) opend_s.Play(); // door sound opend

        countKm = PlayerPrefs.GetInt("countkm");
        getChildGameObject(gameMenu, "countpasstravel").GetComponent<SmoothCounter>().currentNumber = PlayerPrefs.GetInt("countpasstravel");
        getChildGameObject(gameMenu, "countkm").GetComponent<Text>().text = string.Empty + countKm + " km";

        getChildGameObject(gameMenu, "countpasstrain").GetComponent<SmoothCounter>().currentNumber = 0;

        // The doors start open, so this boarding step adds 1000 to 1499 passengers to the train
        // counter after 2 seconds. Unity's integer Random.Range excludes its upper bound.
        waitPassWaitCour = waitPassWait(2, false);
        StartCoroutine(waitPassWaitCour);

        // The map clip is started but held at speed 0 until Update scales it with speed.
        mapAnim["DisplayAnim"].speed = 0;
        mapAnim.Play();

        // Pre-builds 50 rail pieces per line and 50 segments. With the camera at its start
        // position, segment n lands 50·n units ahead, so segment 40 places the first station at
        // 40·50 + 50 = 2050 units ahead.
        for (int i = 0; i < 50; i++)
        {
            repeatRails();
            addBlock(true);
        }
    }

    /// <summary>
    /// Ignored while the doors are open. Below speed 40 it plays the start sound and schedules the
    /// running loop 9 seconds later. runSoundWait plays it only if the train is still moving. At
    /// higher speed it goes straight to the running loop.
    /// </summary>
    public void touchSlider()
    {
        if (!openDoors)
        {
            stopMotion = false;
            startMotion = true; // start game

            if (stop.isPlaying) stop.Stop();

            if (speedCamera < 40)
            {
                if (stop.isPlaying) stop.Stop();
                if (!start.isPlaying)
                {
                    start.Play(); // start sound
                    StartCoroutine(runSoundWait(9)); // call run sound
                }
            }
            else
            {
                if (!run.isPlaying) run.Play(); // run sound
            }
        }
    }

    /// <summary>
    /// Ignored while the doors are open or a tutorial panel is up, so a tutorial tap cannot start
    /// braking. Otherwise it switches Update to the coasting branch with the stop sound.
    /// </summary>
    public void detachSlider()
    {
        if (!openDoors && !tutorialMenu.activeSelf)
        {
            startMotion = false;
            stopMotion = true;

            if (run.isPlaying) run.Stop();
            if (!stop.isPlaying) stop.Play(); // stop sound
            if (start.isPlaying) start.Stop();
        }
    }

    /// <summary>
    /// Called while the lever is dragged. With the doors open the lever snaps back to 0, so no
    /// target speed can be set. Otherwise the drag acts like a touch unless a tutorial is showing.
    /// </summary>
    public void moveSlider()
    {
        if (openDoors)
        {
            if (choose == 1)
                speedSlider.value = 0;
            else
                speedSlider2.value = 0;
        }
        else
        if (!tutorialMenu.activeSelf)
            touchSlider();
    }


    // Update is called once per frame
    void Update()
    {
        // Escape goes back to the menus from a session, and quits only from the main menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!mainMenu.activeSelf)
            {
                Back();
            }
            else
            {
                Application.Quit();
            }
        }

        // Runs once, on the first frame, to seed targetCam with the camera position.
        if (startGame)
        {
            startGame = false;
            targetCam = this.gameObject.transform.position;
        }

        // Oncoming trains move toward a point 100 units behind the camera at a fixed 50 units per
        // second, whatever the train's own speed.
        if (trainArray.Count > 0)
        {
            for (int i = 0; i < trainArray.Count; i++)
            {
                float localSpeedCamera = 50 * Time.deltaTime;
                Vector3 remainingDistance = trainArray[i].transform.position;
                remainingDistance.z = this.gameObject.transform.position.z - 100;
                trainArray[i].transform.position = Vector3.MoveTowards(trainArray[i].transform.position, remainingDistance, localSpeedCamera);

                // The passing sound fires when a train is within max(speedCamera, 50) units of its
                // end point. At speed 30 that is 50 units, so the train is already 50 behind the
                // camera. At speed 120 it is 120 units, so the train is still 20 ahead.
                float dTime = speedCamera;

                if (dTime < 50) dTime = 50;

                if (trainArray[i].transform.position.z - dTime <= remainingDistance.z && startSoundTrain)
                {
                    startSoundTrain = false;
                    if (!train_s.isPlaying) train_s.Play(); // train sound
                }

                // A train is destroyed when it reaches its end point, which also re-arms the
                // passing sound for the next one.
                if (trainArray[i].transform.position.z <= remainingDistance.z)
                {
                    startSoundTrain = true;
                    Destroy(trainArray[i]);
                    trainArray.RemoveAt(i);
                }
            }
        }

        // Distance, motion and station logic all wait until the doors have closed.
        if (!openDoors)
        {

            // Integer division. With 7 km stored and countObjects at 250, the display shows 9 km,
            // and that value is written back to PlayerPrefs every frame.
            int countKm2 = countKm + countObjects / 100;
            PlayerPrefs.SetInt("countkm", countKm2);
            getChildGameObject(gameMenu, "countkm").GetComponent<Text>().text = string.Empty + countKm2 + " km";

            if (startMotion)
            {
                // The target is always speedCamera units ahead and the step is
                // speedCamera·deltaTime, so the camera advances speedCamera units per second
                // without reaching the target.
                targetCam = this.gameObject.transform.position;
                targetCam.z = targetCam.z + speedCamera;
                speedConst = 0.9f;
                float localSpeedCamera = speedCamera * Time.deltaTime;
                this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, targetCam, localSpeedCamera);

                // --- cam and bg move
                tcam = this.gameObject.transform.position;
                // The background child is looked up by name each frame through a full hierarchy
                // search.
                bgcam = getChildGameObject(this.gameObject, "bg").transform.position;

                float y2;
                float y3;

                // The height targets and per-second step rates depend on the speed band. At speed
                // 30 on the raised phase, the camera climbs toward 3.9 at 1 unit per second and
                // the background toward 12.5 at 10 units per second. The lowered phase sends both
                // to 3.5 at the same rates.
                if (startCamMotion)
                {
                    if (speedCamera < 20)
                    {
                        y3 = Time.deltaTime * 5.5f;
                        y2 = Time.deltaTime * 0.5f;
                        tcam.y = 3.8f;
                        bgcam.y = 8;
                    }
                    else
                    if (speedCamera < 60)
                    {
                        y3 = Time.deltaTime * 10;
                        y2 = Time.deltaTime * 1;
                        tcam.y = 3.9f;
                        bgcam.y = 12.5f;
                    }
                    else
                    {
                        y3 = Time.deltaTime * 15.5f;
                        y2 = Time.deltaTime * 1.5f;
                        tcam.y = 4.2f;
                        bgcam.y = 15;
                    }
                }
                else
                {
                    if (speedCamera < 20)
                    {
                        y3 = Time.deltaTime * 5.5f;
                        y2 = Time.deltaTime * 0.5f;
                    }
                    else
                    if (speedCamera < 60)
                    {
                        y3 = Time.deltaTime * 10;
                        y2 = Time.deltaTime * 1;
                    }
                    else
                    {
                        y3 = Time.deltaTime * 15.5f;
                        y2 = Time.deltaTime * 1.5f;
                    }
                    tcam.y = 3.5f;
                    bgcam.y = 3.5f;
                }

                // tcam keeps the x and z just reached, so this second MoveTowards only changes
                // height.
                this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, tcam, y2);
                getChildGameObject(this.gameObject, "bg").transform.position = Vector3.MoveTowards(getChildGameObject(this.gameObject, "bg").transform.position, bgcam, y3);

                // MoveTowards returns the exact target once it is within one step, so this
                // equality holds when the camera arrives and the phase flips, whether or not the
                // background has arrived.
                if (this.gameObject.transform.position.y == tcam.y)
                {
                    if (startCamMotion)
                    {
                        startCamMotion = false;
                    }
                    else
                    {
                        startCamMotion = true;
                    }
                }

                // Speed changes by speedConst per frame, not per second, and is clamped to the
                // lever value. With the lever at 60, starting from 0 takes 67 frames. Above the
                // lever value it drops by the same step while above 1 and plays the brake sound.
                if (choose == 1)
                {
                    if (speedCamera <= speedSlider.value)
                    {
                        speedCamera += speedConst;
                        if (speedCamera >= speedSlider.value) speedCamera = speedSlider.value;
                        if (stop.isPlaying)
                        {
                            stop.Stop();
                        }
                    }
                    else
                    if (speedCamera > 1)
                    {
                        speedCamera -= speedConst;
                        if (start.isPlaying) start.Stop();
                        if (!stop.isPlaying) stop.Play();
                    }
                }
                else
                {
                    if (speedCamera <= speedSlider2.value)
                    {
                        speedCamera += speedConst;
                        if (speedCamera >= speedSlider2.value) speedCamera = speedSlider2.value;
                        if (stop.isPlaying)
                        {
                            stop.Stop();
                        }
                    }
                    else
                    if (speedCamera > 1)
                    {
                        speedCamera -= speedConst;
                        if (start.isPlaying) start.Stop();
                        if (!stop.isPlaying) stop.Play();
                    }
                }


                // Starts one self-rescheduling rail chain. The flag stays false until a stop or
                // reset arms it again.
                if (startRepeatRails)
                {
                    startRepeatRails = false;
                    StartCoroutine(repeatRailsWait(0.1f)); // call add new rails
                }

                // Scenery spawning only starts above speed 20. Below that, only the rails keep
                // extending.
                if (speedCamera > 20 && startAddBlock)
                {
                    startAddBlock = false;
                    StartCoroutine(addBlockWait(0.1f)); // call add objects
                }

                rotateArrows();

                // At speed 60 the map clip runs at 0.06.
                mapAnim["DisplayAnim"].speed = speedCamera * 0.001f;
            }

            // Coasting: speed falls by speedConst each frame and the lever is moved down to match
            // it. Once speed is no longer positive, the branch ends, spawning is re-armed and the
            // normal step comes back.
            if (stopMotion)
            {
                targetCam = this.gameObject.transform.position;
                targetCam.z = targetCam.z + speedCamera;

                float localSpeedCamera = speedCamera * Time.deltaTime;
                this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, targetCam, localSpeedCamera);
                if (speedCamera > 0)
                {
                    speedCamera -= speedConst;
                    if (choose == 1)
                        speedSlider.value = speedCamera;
                    else
                        speedSlider2.value = speedCamera;


                    if (run.isPlaying) run.Stop();
                    if (start.isPlaying) start.Stop();
                }
                else
                {
                    stopMotion = false;
                    startAddBlock = true;
                    startRepeatRails = true;
                    if (stop.isPlaying) stop.Stop();
                    if (run.isPlaying) run.Stop();
                    speedConst = 0.9f;
                }

                mapAnim["DisplayAnim"].speed = speedCamera * 0.001f;

                rotateArrows();
            }

            // Within 1000 units of a station the cabin display lights up. The first time, tutor5
            // is shown and motion freezes. tutor5 = 6 marks that this tutorial step is pending
            // until closeTutor moves it to 5.
            if (stationArray.Count > 0 && runTrain)
            {
                // The 1000-unit check runs for every tracked station, so the display lights up for
                // whichever one is in range.
                for (int i = 0; i < stationArray.Count; i++)
                {
                    if (stationArray[i].transform.position.z - 1000 <= this.gameObject.transform.position.z)
                    {
                        getChildGameObject(gameMenu, "display_cabin").SetActive(true);
                        if (PlayerPrefs.GetInt("tutor5") == 0)
                        {
                            PlayerPrefs.SetInt("tutor5", 6);
                            showTutor("tutor5", "speed_slider", (int)(Screen.width * 0.7), (int)(Screen.width * 0.25));

                            startMotion = false;
                            stopMotion = false;
                            startAddBlock = true;
                            startRepeatRails = true;

                            if (start.isPlaying) start.Stop();
                            if (run.isPlaying) run.Stop();
                            if (stop.isPlaying) stop.Stop();
                        }
                        // While tutor5 waits for its tap, these sounds are kept silent on every
                        // frame the station is in range.
                        if (PlayerPrefs.GetInt("tutor5") == 6)
                        {
                            if (start.isPlaying) start.Stop();
                            if (run.isPlaying) run.Stop();
                            if (stop.isPlaying) stop.Stop();
                        }
                    }
                    // Arriving below speed 20 within 80 units of a station allows the doors again,
                    // and stopping there (speed 1 or less) ends the trip at that point.
                    if (speedCamera < 20)
                    if (stationArray[i].transform.position.z - 80 <= this.gameObject.transform.position.z)
                    {
                        stationStop = true;
                        if (speedCamera <= 1) stopTrainStation();
                    }
                    // Below speed 20 and within 30 units, the train is halted at once with speed
                    // snapped to zero. A train above 20 drives through, and addBlock later reports
                    // the station as passed.
                    if (speedCamera < 20)
                    if (stationArray[i].transform.position.z - 30 <= this.gameObject.transform.position.z)
                    {
                        stopTrainStation();
                    }
                }
            }


        }
    }

    /// <summary>
    /// Each needle's quaternion keeps its current w, and x and y are zeroed. z is set to a negative
    /// speed-scaled angle in radians. At speed 60 the rev needle gets −15° as −0.262 and the speed
    /// needle gets −23.08° as −0.403.
    /// </summary>
    void rotateArrows()
    {
        if (choose == 1)
        {
            newTahoArrowRot = tahoArrow.transform.rotation;
            newTahoArrowRot.x = 0;
            newTahoArrowRot.y = 0;
            newTahoArrowRot.z = (-speedCamera / 4) * Mathf.Deg2Rad;
            tahoArrow.transform.rotation = newTahoArrowRot;
        }
        else
        {
            newTahoArrowRot = tahoArrow2.transform.rotation;
            newTahoArrowRot.x = 0;
            newTahoArrowRot.y = 0;
            newTahoArrowRot.z = (-speedCamera / 4) * Mathf.Deg2Rad;
            tahoArrow2.transform.rotation = newTahoArrowRot;
        }

        if (choose == 1)
        {
            newSpeedArrowRot = speedArrow.transform.rotation;
            newSpeedArrowRot.x = 0;
            newSpeedArrowRot.y = 0;
            newSpeedArrowRot.z = (float)((-speedCamera / 2.6) * Mathf.Deg2Rad);
            speedArrow.transform.rotation = newSpeedArrowRot;
        }
        else
        {
            newSpeedArrowRot = speedArrow2.transform.rotation;
            newSpeedArrowRot.x = 0;
            newSpeedArrowRot.y = 0;
            newSpeedArrowRot.z = (float)((-speedCamera / 2.6) * Mathf.Deg2Rad);
            speedArrow2.transform.rotation = newSpeedArrowRot;
        }
    }

    /// <summary>
    /// Halts the train at a station. It shows the door tutorial on first run, zeroes speed and
    /// lever, opens the doors logically and pauses the station checks. It also resets all four
    /// needles, hides the approach display, pauses the map and silences the motion sounds.
    /// </summary>
    void stopTrainStation()
    {       
        passedStation = false;

        if (PlayerPrefs.GetInt("tutor6") == 0)
        {
            if (choose == 1)
                showTutor("tutor6", "doors", (int)(Screen.width * 0.5), (int)(Screen.width * 0.15));
            else
                showTutor("tutor6_cabin2", "doors_button", (int)(Screen.width * 0.5), (int)(Screen.width * 0.15));
        }

        speedCamera = 0;
        if (choose == 1)
            speedSlider.value = 0;
        else
            speedSlider2.value = 0;
        openDoors = true;
        startMotion = false;
        stopMotion = false;
        startAddBlock = true;
        startRepeatRails = true;
        runTrain = false;

        // All four needles are reset, not just the active cabin's, so switching cabins later
        // starts from zero.
        speedArrow.transform.rotation = Quaternion.Euler(0, 0, 0);
        tahoArrow.transform.rotation = Quaternion.Euler(0, 0, 0);
        speedArrow2.transform.rotation = Quaternion.Euler(0, 0, 0);
        tahoArrow2.transform.rotation = Quaternion.Euler(0, 0, 0);
        targetCam = this.gameObject.transform.position;

        getChildGameObject(gameMenu, "display_cabin").SetActive(false);

        mapAnim["DisplayAnim"].speed = 0;

        if (run.isPlaying) run.Stop();
        if (stop.isPlaying) stop.Stop();
        if (start.isPlaying) start.Stop();
    }

    /// <summary>
    /// Adds one 50-unit segment. The position is relative to the camera's current z plus
    /// countObjects·50, so segments spawned while moving land further ahead than pre-built ones.
    /// Two pillars flank the track at x −23 and +11.
    /// </summary>
    void addBlock(bool start)
    {
        countObjects++;

        Vector3 tp = this.gameObject.transform.position;
        tp.y -= 3f;
        tp.x -= 23f;
        tp.z += countObjects * 50;

        Vector3 tp2 = this.gameObject.transform.position;
        tp2.y -= 3f;
        tp2.x += 11f;
        tp2.z += countObjects * 50;

        GameObject newElem = Instantiate(pillar, tp, pillar.transform.rotation) as GameObject;
        newElem.transform.parent = gameScreen.transform;
        allBlocks.Add(newElem);

        GameObject newElem2 = Instantiate(pillar, tp2, pillar.transform.rotation) as GameObject;
        newElem2.transform.parent = gameScreen.transform;
        allBlocks.Add(newElem2);

        float startZDisplacement = 50;

        bool randomReplace = false;

        // Every 40th segment gets a station 50 units past the segment. Beside it go a traffic
        // light 40 further on, a stop sign level with it, and a security object 100 before it. The
        // station and the light go into their own lists for the proximity and departure checks.
        if (countObjects % 40 == 0)
        {
            Vector3 ts = this.gameObject.transform.position;
            ts.x = -39.3f;
            ts.y = -4.4f;
            ts.z += countObjects * 50 + startZDisplacement;

            GameObject newStation = Instantiate(station, ts, station.transform.rotation) as GameObject;
            newStation.transform.parent = gameScreen.transform;
            stationArray.Add(newStation);

            Vector3 ts2 = this.gameObject.transform.position;
            ts2.x = 12.6f;
            ts2.y = -4;
            ts2.z += countObjects * 50 + 40 + startZDisplacement;

            GameObject trafficLight = Instantiate(traffic_light, ts2, traffic_light.transform.rotation) as GameObject;
            trafficLight.transform.parent = gameScreen.transform;
            trafficLightArray.Add(trafficLight);

            Vector3 ts3 = this.gameObject.transform.position;
            ts3.x = 17.7f;
            ts3.y = -3;
            ts3.z += countObjects * 50 + startZDisplacement;

            GameObject stop_sign2 = Instantiate(stop_sign, ts3, stop_sign.transform.rotation) as GameObject;
            stop_sign2.transform.parent = gameScreen.transform;
            allBlocks.Add(stop_sign2);

            Vector3 ts4 = this.gameObject.transform.position;
            ts4.x = 17;
            ts4.y -= 3;
            ts4.z += countObjects * 50 + startZDisplacement - 100;

            GameObject security2 = Instantiate(security, ts4, security.transform.rotation) as GameObject;
            security2.transform.parent = gameScreen.transform;
            allBlocks.Add(security2);
        }
        else if (countObjects % 40 > 1 && countObjects % 40 < 38)
        {
            GameObject newBlock = null;
            Vector3 tp3 = this.gameObject.transform.position;
            bool standartPlace = false;

            // Roll out of 100: 0–1 tractor, 2–4 train, 5–9 bridge, 10–14 lake, 15–19 house, 20–39
            // tree cluster, 40–59 bush, 60–99 single tree. A bridge roll outside remainders 6 to
            // 34 falls through to lake. For example, roll 7 at remainder 3 gives a lake.
            int itemType = Random.Range(0, 100);

            if (itemType < 2)
            {
                standartPlace = true;
                newBlock = tractor;
                tp3.y -= 7f;
            }
            else
            if (itemType < 5)
            {
                int itemType2 = Random.Range(0, 100);
                if (itemType2 < 50)
                {
                    newBlock = train;
                    tp3.y -= 4f;
                }
                else
                {
                    newBlock = train_2;
                    tp3.y -= 4f;
                }
                // These absolute values replace the earlier y offset, so trains sit at height 3.4
                // on the track at x −7.5.
                tp3.y = 3.4f;
                tp3.x = -7.5f;
            }
            else
            if (itemType < 10 && countObjects % 40 > 5 && countObjects % 40 < 35)
            {
                newBlock = bridge;
                tp3.x = -3.5f;
                tp3.y = 5.4f;
            }
            else
            if (itemType < 15)
            {
                newBlock = lake;
                tp3.x = 90;
                tp3.y = -9;
            }
            else
            if (itemType < 20)
            {
                // Second roll splits houses as 0–32 house_1, 33–49 house_2, 50–65 house_4 and
                // 66–99 house_5, each with its own x and height.
                int itemType2 = Random.Range(0, 100);
                if (itemType2 < 33)
                {
                    newBlock = house_1;
                    tp3.x = 40;
                    tp3.y -= 7;
                }
                else
                if (itemType2 < 50)
                {
                    newBlock = house_2;
                    tp3.x = -29;
                    tp3.y -= 3;
                }
                else
                if (itemType2 < 66)
                {
                    newBlock = house_4;
                    tp3.x = 50;
                    tp3.y -= 3;
                }
                else
                {
                    newBlock = house_5;
                    tp3.x = 43;
                    tp3.y -= 3;
                }
            }
            else
            if (itemType < 40)
            {
                // The seven trees are instantiated inside this loop, so randomReplace skips the
                // single instantiate below. The cluster goes 55 units left or 40 right.
                randomReplace = true;

                int itemType2 = Random.Range(0, 100);
                if (itemType2 < 50)
                {
                    tp3.x -= 55;
                }
                else
                {
                    tp3.x += 40;
                }

                // Random objects use 40 units per segment instead of 50. For example, segment 10
                // puts them 450 units ahead where its pillars are 500 ahead, so the scenery drifts
                // relative to the pillars. This line adds that offset once more to tp3.z, and the
                // line after these branches adds it again.
                tp3.z = tp3.z + countObjects * 40 + startZDisplacement;
                // tp3 is never reset inside the loop, so the x and y nudges pile up from tree to
                // tree. The z offsets also add up, to 0, 2, 6, 12, 20, 30 and 42, which spreads
                // the cluster over 42 units.
                for (int i = 0; i < 7; i++)
                {
                    GameObject newBlock2;

                    int itemType3 = Random.Range(0, 100);
                    if (itemType3 < 15)
                    {
                        newBlock2 = tree_1;
                        tp3.y -= 2;
                        tp3.x -= 5;
                    }
                    else
                    if (itemType3 < 30)
                    {
                        newBlock2 = tree_2;
                        tp3.y -= 2;
                        tp3.x -= 8;
                    }
                    else
                    if (itemType3 < 45)
                    {
                        newBlock2 = tree_3;
                        tp3.y -= 2;
                        tp3.x += 3;
                    }
                    else
                    if (itemType3 < 60)
                    {
                        newBlock2 = tree_4;
                        tp3.y -= 1;
                        tp3.x += 5;
                    }
                    else
                    if (itemType3 < 75)
                    {
                        newBlock2 = tree_5;
                        tp3.y -= 4;
                        tp3.x += 1;
                    }
                    else
                    {
                        newBlock2 = tree_6;
                        tp3.y -= 5;
                    }
                    tp3.z = tp3.z + i * 2;
                    GameObject newElem3 = Instantiate(newBlock2, tp3, newBlock2.transform.rotation) as GameObject;
                    newElem3.transform.parent = gameScreen.transform;

                    allBlocks.Add(newElem3);
                }
            }
            else
            if (itemType < 60)
            {
                standartPlace = true;
                int itemType2 = Random.Range(0, 100);
                if (itemType2 < 30)
                {
                    newBlock = bush_1;
                    tp3.y -= 5;
                }
                else
                if (itemType2 < 60)
                {
                    newBlock = bush_2;
                    tp3.y -= 4;
                }
                else
                {
                    newBlock = bush_3;
                    tp3.y -= 5;
                }
            }
            else
            {
                standartPlace = true;
                int itemType2 = Random.Range(0, 100);
                if (itemType2 < 15)
                {
                    newBlock = tree_1;
                    tp3.y -= 2;
                }
                else
                if (itemType2 < 30)
                {
                    newBlock = tree_2;
                    tp3.y -= 2;
                }
                else
                if (itemType2 < 45)
                {
                    newBlock = tree_3;
                    tp3.y -= 2;
                }
                else
                if (itemType2 < 60)
                {
                    newBlock = tree_4;
                    tp3.y -= 1;
                }
                else
                if (itemType2 < 75)
                {
                    newBlock = tree_5;
                    tp3.y -= 4;
                }
                else
                {
                    newBlock = tree_6;
                    tp3.y -= 5;
                }
            }

            tp3.z = tp3.z + countObjects * 40 + startZDisplacement;

            // Tractors, bushes and single trees go randomly 37 units left or 23 right. Lakes,
            // houses, bridges and trains keep their fixed x.
            if (standartPlace)
            {
                int itemType5 = Random.Range(0, 100);
                if (itemType5 < 50)
                {
                    tp3.x -= 37;
                }
                else
                {
                    tp3.x += 23;
                }
            }

            if (!randomReplace)
            {
                GameObject newElem3 = Instantiate(newBlock, tp3, newBlock.transform.rotation) as GameObject;
                newElem3.transform.parent = gameScreen.transform;
                // Trains go to trainArray so Update moves them, and everything else to allBlocks
                // for cleanup.
                if (newBlock == train || newBlock == train_2)
                {
                    trainArray.Add(newElem3);
                }
                else
                {
                    allBlocks.Add(newElem3);
                }
            }
        }

        // destroy if block behaind camera

        if (allBlocks.Count > 0)
        {
            for (int i = 0; i < allBlocks.Count; i++)
            {
                if (allBlocks[i].transform.position.z < this.gameObject.transform.position.z)
                {
                    Destroy(allBlocks[i]);
                    allBlocks.Remove(allBlocks[i]);
                }
            }
        }

        if (allRails.Count > 0)
        {
            for (int i = 0; i < allRails.Count; i++)
            {
                if (allRails[i].transform.position.z < this.gameObject.transform.position.z)
                {
                    Destroy(allRails[i]);
                    allRails.Remove(allRails[i]);
                }
            }
        }

        if (allRails2.Count > 0)
        {
            for (int i = 0; i < allRails2.Count; i++)
            {
                if (allRails2[i].transform.position.z < this.gameObject.transform.position.z)
                {
                    Destroy(allRails2[i]);
                    allRails2.Remove(allRails2[i]);
                }
            }
        }

        if (allRopes.Count > 0)
        {
            for (int i = 0; i < allRopes.Count; i++)
            {
                if (allRopes[i].transform.position.z < this.gameObject.transform.position.z)
                {
                    Destroy(allRopes[i]);
                    allRopes.Remove(allRopes[i]);
                }
            }
        }

        if (allRopes2.Count > 0)
        {
            for (int i = 0; i < allRopes2.Count; i++)
            {
                if (allRopes2[i].transform.position.z < this.gameObject.transform.position.z)
                {
                    Destroy(allRopes2[i]);
                    allRopes2.Remove(allRopes2[i]);
                }
            }
        }

        // Destroying a station re-enables the station checks. The approach display is still lit
        // only if the train drove through, because stopTrainStation hides it, so only a
        // drive-through switches to the passed display for 3 seconds.
        if (stationArray.Count > 0)
        {
            for (int i = 0; i < stationArray.Count; i++)
            {
                if (stationArray[i].transform.position.z < this.gameObject.transform.position.z)
                {
                    Destroy(stationArray[i]);
                    stationArray.Remove(stationArray[i]);
                    runTrain = true;
                    if (getChildGameObject(gameMenu, "display_cabin").activeSelf)
                    {
                        Debug.Log("Station destroy");
                        getChildGameObject(gameMenu, "display_cabin").SetActive(false);
                        getChildGameObject(gameMenu, "display_cabin_passed").SetActive(true);
                        StartCoroutine(stationPassedWait(3)); // call station passed
                    }
                }
            }
        }

        if (trafficLightArray.Count > 0)
        {
            for (int i = 0; i < trafficLightArray.Count; i++)
            {
                if (trafficLightArray[i].transform.position.z < this.gameObject.transform.position.z)
                {
                    Destroy(trafficLightArray[i]);
                    trafficLightArray.Remove(trafficLightArray[i]);
                }
            }
        }

    }

    /// <summary>
    /// After the delay it hides the passed display and sets passedStation. On first run it shows
    /// tutor8 at the stop button and freezes motion and sound until closeTutor handles the tap.
    /// </summary>
    IEnumerator stationPassedWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        getChildGameObject(gameMenu, "display_cabin_passed").SetActive(false);
        passedStation = true;
        if (PlayerPrefs.GetInt("tutor8") == 0)
        {
            getChildGameObject(tutorialMenu, "tutor1").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor2").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor2_cabin2").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor3").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor4").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor5").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor6").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor6_cabin2").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor7").SetActive(false);

            showTutor("tutor8", "stop_button", (int)(Screen.width * 0.3), (int)(Screen.width * 0.1));

            startMotion = false;
            stopMotion = false;
            startAddBlock = true;
            startRepeatRails = true;

            if (start.isPlaying) start.Stop();
            if (run.isPlaying) run.Stop();
            if (stop.isPlaying) stop.Stop();
        }
    }

    /// <summary>
    /// Extends each of the four lines by one piece, placed one sprite length along z after the
    /// newest piece in its list, or after its anchor when the list is empty. Rotation is copied
    /// from the same source. If a rail sprite is 20 long, pieces land at anchor+20, +40 and so on.
    /// </summary>
    void repeatRails()
    {
        railsSprite = rails.GetComponent<SpriteRenderer>();
        float spriteWidth = railsSprite.bounds.size.z;

        railsSprite2 = rails2.GetComponent<SpriteRenderer>();
        float spriteWidth2 = railsSprite2.bounds.size.z;

        ropeSprite = rope.GetComponent<SpriteRenderer>();
        float spriteWidth3 = ropeSprite.bounds.size.z;

        Vector3 tp;
        tp = new Vector3();

        Quaternion tpr;
        tpr = new Quaternion();
        // After cleanup the list still holds the newest piece, so the line continues from it.
        // Reset empties the list so the next session restarts from the anchor.
        if (allRails.Count == 0)
        {
            tp = railsStart.transform.position;
            tpr = railsStart.transform.rotation;
        }
        else
        {
            tp = allRails[allRails.Count - 1].transform.position;
            tpr = allRails[allRails.Count - 1].transform.rotation;
        }

        tp.z = tp.z + spriteWidth;

        GameObject newRails = Instantiate(rails, tp, tpr) as GameObject;
        newRails.transform.parent = gameScreen.transform;
        allRails.Add(newRails);



        Vector3 tp2;
        tp2 = new Vector3();

        Quaternion tpr2;
        tpr2 = new Quaternion();

        if (allRails2.Count == 0)
        {
            tp2 = railsStart2.transform.position;
            tpr2 = railsStart2.transform.rotation;
        }
        else
        {
            tp2 = allRails2[allRails2.Count - 1].transform.position;
            tpr2 = allRails2[allRails2.Count - 1].transform.rotation;
        }

        tp2.z = tp2.z + spriteWidth2;

        GameObject newRails2 = Instantiate(rails2, tp2, tpr2) as GameObject;
        newRails2.transform.parent = gameScreen.transform;
        allRails2.Add(newRails2);



        Vector3 tp3;
        tp3 = new Vector3();

        Quaternion tpr3;
        tpr3 = new Quaternion();
        if (allRopes.Count == 0)
        {
            tp3 = ropeStart.transform.position;
            tpr3 = ropeStart.transform.rotation;
        }
        else
        {
            tp3 = allRopes[allRopes.Count - 1].transform.position;
            tpr3 = allRopes[allRopes.Count - 1].transform.rotation;
        }

        tp3.z = tp3.z + spriteWidth3;

        GameObject newRails3 = Instantiate(rope, tp3, tpr3) as GameObject;
        newRails3.transform.parent = gameScreen.transform;
        allRopes.Add(newRails3);



        Vector3 tp4;
        tp4 = new Vector3();

        Quaternion tpr4;
        tpr4 = new Quaternion();
        if (allRopes2.Count == 0)
        {
            tp4 = ropeStart2.transform.position;
            tpr4 = ropeStart2.transform.rotation;
        }
        else
        {
            tp4 = allRopes2[allRopes2.Count - 1].transform.position;
            tpr4 = allRopes2[allRopes2.Count - 1].transform.rotation;
        }

        // Both rope lines use the single rope template's length.
        tp4.z = tp4.z + spriteWidth3;

        GameObject newRails4 = Instantiate(rope, tp4, tpr4) as GameObject;
        newRails4.transform.parent = gameScreen.transform;
        allRopes2.Add(newRails4);
    }

    /// <summary>
    /// Searches every descendant, including inactive ones and the root itself, and returns the
    /// first whose name matches, or null. Names must be unique under the searched root, and each
    /// call walks the whole hierarchy.
    /// </summary>
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }

    /// <summary>
    /// Opens an external store search page.
    /// </summary>
    public void More()
    {
        Application.OpenURL("market://search?q=pub:ObbeNia");
    }

    /// <summary>
    /// Fills the share panel with the stored lifetime passengers and kilometres, then captures and
    /// shares it a frame later.
    /// </summary>
    public void Share()
    {
        shareMenu.SetActive(true);

        if (Application.systemLanguage.ToString().Equals("Russian"))
        { // ru
            getChildGameObject(shareMenu, "countpasstravel_share").GetComponent<Text>().text = "Перевезено\nпассажиров\n" + (PlayerPrefs.GetInt("countpasstravel"));
            getChildGameObject(shareMenu, "countkm_share").GetComponent<Text>().text = "Пройдено\nкилометров\n" + (PlayerPrefs.GetInt("countkm"));
        }
        else
        { // en
            getChildGameObject(shareMenu, "countpasstravel_share").GetComponent<Text>().text = "Passengers\ncarried\n" + (PlayerPrefs.GetInt("countpasstravel"));
            getChildGameObject(shareMenu, "countkm_share").GetComponent<Text>().text = "Passed\nkilometers\n" + (PlayerPrefs.GetInt("countkm"));
        }
        StartCoroutine(ShareWait());
    }
    public void ShareClose()
    {
        shareMenu.SetActive(false);
    }

    /// <summary>
    /// Waiting for the end of the frame lets the just-activated panel render before ReadPixels. The
    /// grab starts at 30% width and 15% height and covers 40% by 75% of the screen. On 1080×1920
    /// that is a 432×1440 texture read from (324, 288).
    /// </summary>
    IEnumerator ShareWait()
    {
        yield return new WaitForEndOfFrame();
        string url = "#obbenia https://share.example/train";
        Texture2D tex;
        tex = new Texture2D((int)(Screen.width * 0.4),
                            (int)(Screen.height * 0.75),
                            TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect((int)(Screen.width * 0.3), (int)(Screen.height * 0.15), (int)(Screen.width * 0.4), (int)(Screen.height * 0.75)), 0, 0);
        // Apply uploads the read pixels so the texture holds them before it is handed to
        // ShareBunch with the caption.
        tex.Apply();
        if (Application.systemLanguage.ToString() == "Russian")
        {
            GetComponent<ShareBunch>().ShareTextWithImage("Я вожу поезд в приложении Train Cab" + url, tex);
        }
        else
        {
            GetComponent<ShareBunch>().ShareTextWithImage("I drive a train in the Train Cab app" + url, tex);
        }
    }

    /// <summary>
    /// Starts the running loop only if the train is still moving when the delay ends, so a quick
    /// stop does not leave it playing.
    /// </summary>
    IEnumerator runSoundWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (startMotion || stopMotion)
        {
            if (!run.isPlaying) run.Play(); // train sound
        }
    }

    /// <summary>
    /// Adds rail pieces, then reschedules itself with a delay set by speed: above 80 it is 0.1 s,
    /// above 60 0.3 s, above 40 0.5 s, above 20 0.6 s, else 0.8 s. At speed 50 that is a piece
    /// every 0.5 s. The chain ends once neither motion flag is set.
    /// </summary>
    IEnumerator repeatRailsWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        repeatRails();
        if (startMotion || stopMotion)
        {
            float time;
            if (speedCamera > 80)
            {
                time = 0.1f;
            }
            else
            if (speedCamera > 60)
            {
                time = 0.3f;
            }
            else
            if (speedCamera > 40)
            {
                time = 0.5f;
            }
            else
            if (speedCamera > 20)
            {
                time = 0.6f;
            }
            else
            {
                time = 0.8f;
            }
            StartCoroutine(repeatRailsWait(time)); // call repeat rails
        }
    }

    /// <summary>
    /// Same pacing scheme for segments, with 0.7 s and 0.9 s in the two slowest bands. At speed 50
    /// it adds two 50-unit segments per second. The final addBlock still runs before the motion
    /// flags are checked.
    /// </summary>
    IEnumerator addBlockWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        addBlock(false);
        if (startMotion || stopMotion)
        {
            float time;
            if (speedCamera > 80)
            {
                time = 0.1f;
            }
            else
            if (speedCamera > 60)
            {
                time = 0.3f;
            }
            else
            if (speedCamera > 40)
            {
                time = 0.5f;
            }
            else
            if (speedCamera > 20)
            {
                time = 0.7f;
            }
            else
            {
                time = 0.9f;
            }
            StartCoroutine(addBlockWait(time));
        }
    }

    public void changeSpeed()
    {
    }

    /// <summary>
    /// A horn tap while the horn is already sounding is ignored rather than restarted.
    /// </summary>
    public void beepButton()
    {
        if (!beep.isPlaying) beep.Play();
    }

    /// <summary>
    /// Runs only when both gates are open. Which way the doors toggle is read from the active
    /// cabin's red indicator: red showing means open. Closing shows green and plays the close
    /// sound, and departure follows 2 seconds later. Opening shows red, and alighting and boarding
    /// follow.
    /// </summary>
    public void closeDoors()
    {
        if (stationStop)
        {
            stationStop = false;
            if (startDoors)
            {
                startDoors = false;

                string red, green;
                if (choose == 1)
                {
                    red = "red";
                    green = "green";
                }
                else
                {
                    red = "red_cabin2";
                    green = "green_cabin2";
                }

                if (getChildGameObject(gameMenu, red).activeSelf)
                {
                    getChildGameObject(gameMenu, red).SetActive(false);
                    getChildGameObject(gameMenu, green).SetActive(true);
                    if (!closed_s.isPlaying) closed_s.Play(); // door sound closed
                    StartCoroutine(appPassWait(2, false)); // pass
                }
                else
                {
                    getChildGameObject(gameMenu, red).SetActive(true);
                    getChildGameObject(gameMenu, green).SetActive(false);
                    if (!opend_s.isPlaying) opend_s.Play(); // door sound opend

                    waitPassWaitCour = waitPassWait(2, true); // pass
                    StartCoroutine(waitPassWaitCour);
                }
            }
        }
    }

    /// <summary>
    /// After the delay the cheer plays. With sg set, alighting begins half a second later.
    /// Otherwise this is the first boarding of the session and adds 1000 to 1499 passengers.
    /// </summary>
    IEnumerator waitPassWait(float waitTime, bool sg)
    {
        yield return new WaitForSeconds(waitTime);

        if (!cheer.isPlaying) cheer.Play(); // cheer sound play

        if (sg)
        {
            StartCoroutine(appPassWait(0.5f, true));
        }
        else
        {
            countpasstrain += Random.Range(1000, 1500);
            getChildGameObject(gameMenu, "countpasstrain").GetComponent<SmoothCounter>().setTo = countpasstrain;
        }
    }

    /// <summary>
    /// Opening branch: 700 to 1499 passengers leave. The full amount is added to the lifetime total
    /// even when the train had fewer aboard. For example, 1200 aboard with 1400 leaving gives a
    /// lifetime total of +1400 and a train count of 0.
    /// </summary>
    IEnumerator appPassWait(float waitTime, bool dopen)
    {
        yield return new WaitForSeconds(waitTime);
        if (dopen)
        {
            int rout = Random.Range(700, 1500);
            int rstart = PlayerPrefs.GetInt("countpasstravel");
            int rall = rstart + rout;

            // Animates the lifetime counter from the stored value to the new total before the new
            // total is saved.
            getChildGameObject(gameMenu, "countpasstravel").GetComponent<SmoothCounter>().currentNumber = rstart;
            getChildGameObject(gameMenu, "countpasstravel").GetComponent<SmoothCounter>().setTo = rall;

            PlayerPrefs.SetInt("countpasstravel", rall);

            countpasstrain -= rout;
            if (countpasstrain <= 0) countpasstrain = 0;
            getChildGameObject(gameMenu, "countpasstrain").GetComponent<SmoothCounter>().setTo = countpasstrain;

            // Boarding waits until the lifetime counter reports it has stopped.
            StartCoroutine(checkPassWait(0.5f, dopen));
        }
        else
        {
            // Departure branch. The first departure greens the start light. Later ones green any
            // tracked light within 200 units ahead, or behind. Then the doors count as closed and
            // driving is allowed.
            if (firstTrafficLight)
            {
                firstTrafficLight = false;
                getChildGameObject(traffic_lightStart, "red_light").SetActive(false);
                getChildGameObject(traffic_lightStart, "green_light").SetActive(true);
            }
            else
            {
                if (trafficLightArray.Count > 0)
                for (int i = 0; i < trafficLightArray.Count; i++)
                {
                    if (trafficLightArray[i].transform.position.z - 200 <= this.gameObject.transform.position.z)
                    {
                        getChildGameObject(trafficLightArray[i], "red_light").SetActive(false);
                        getChildGameObject(trafficLightArray[i], "green_light").SetActive(true);
                    }
                }
            }
            startDoors = true;
            openDoors = dopen;
        }
    }

    /// <summary>
    /// Polls every half second until the lifetime counter's stop flag is set. Then it boards 1000
    /// to 1499 passengers, keeps the doors open and allows the next door toggle. On first run it
    /// points to the share button.
    /// </summary>
    IEnumerator checkPassWait(float waitTime, bool dopen)
    {
        Debug.Log("checkPass wait");
        yield return new WaitForSeconds(waitTime);
        if (getChildGameObject(gameMenu, "countpasstravel").GetComponent<SmoothCounter>().stop)
        {
            countpasstrain += Random.Range(1000, 1500);
            getChildGameObject(gameMenu, "countpasstrain").GetComponent<SmoothCounter>().setTo = countpasstrain;

            startDoors = true;
            openDoors = dopen;
            stationStop = true;

            if (PlayerPrefs.GetInt("tutor7") == 0)
            {
                showTutor("tutor7", "share", (int)(Screen.width * 0.3), (int)(Screen.width * 0.1));
            }
        }
        else
        {
            StartCoroutine(checkPassWait(0.5f, dopen));
        }
    }

    /// <summary>
    /// Only one tutorial panel is visible at a time. The highlight circle and touch area are
    /// centred on the named control in gameMenu with sizes in pixels taken from screen width. For
    /// 1080 wide with factors 0.7 and 0.25 they are 756 and 270.
    /// </summary>
    void showTutor(string tutor_num, string tutor_target, int circle_size, int touch_size)
    {
        getChildGameObject(tutorialMenu, "tutor1").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor2").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor2_cabin2").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor3").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor4").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor5").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor6").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor6_cabin2").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor7").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor8").SetActive(false);

        getChildGameObject(tutorialMenu, tutor_num).SetActive(true);

        tutorialMenu.SetActive(true);

        getChildGameObject(tutorialMenu, "tutor_back").transform.position = getChildGameObject(gameMenu, tutor_target).transform.position;
        getChildGameObject(tutorialMenu, "tutor_back").GetComponent<RectTransform>().sizeDelta = new Vector2(circle_size, circle_size);
        getChildGameObject(tutorialMenu, "touch_rect").transform.position = getChildGameObject(gameMenu, tutor_target).transform.position;
        getChildGameObject(tutorialMenu, "touch_rect").GetComponent<RectTransform>().sizeDelta = new Vector2(touch_size, touch_size);
    }

    /// <summary>
    /// A tap advances the tutorial. The first branch whose stored key is still 0 handles it (for
    /// tutor5 the pending value is 6) and then marks its key so the next tap moves on. tutor8 comes
    /// first, but only after a station has been passed.
    /// </summary>
    public void closeTutor()
    {
        if (PlayerPrefs.GetInt("tutor8") == 0 && passedStation)
        {
            tutorialMenu.SetActive(false);
            getChildGameObject(tutorialMenu, "tutor8").SetActive(false);

            // Either opens the unlock dialog, which freezes the ride, or raises the braking step.
            // When already unlocked, detachSlider then starts coasting, which works because the
            // tutorial menu was just hidden.
            emergencyStop();
            if (PlayerPrefs.GetInt("emergencystop") != 0)
            {
                detachSlider();
            }

            passedStation = false;
            PlayerPrefs.SetInt("tutor8", 8);
            Debug.Log("Passed station");
        }
        else
        if (PlayerPrefs.GetInt("tutor1") == 0)
        {
            getChildGameObject(tutorialMenu, "tutor1").SetActive(false);
            if (choose == 1)
                showTutor("tutor2", "doors", (int)(Screen.width * 0.5), (int)(Screen.width * 0.15));
            else
                showTutor("tutor2_cabin2", "doors_button", (int)(Screen.width * 0.5), (int)(Screen.width * 0.15));
            PlayerPrefs.SetInt("tutor1", 1);
        }
        else
        if (PlayerPrefs.GetInt("tutor2") == 0)
        {
            getChildGameObject(tutorialMenu, "tutor2").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor2_cabin2").SetActive(false);
            showTutor("tutor3", "beep", (int)(Screen.width * 0.3), (int)(Screen.width * 0.1));
            // The doors are open at the start, so this tap closes them and starts the timed
            // departure.
            closeDoors();
            PlayerPrefs.SetInt("tutor2", 2);
        }
        else
        if (PlayerPrefs.GetInt("tutor3") == 0)
        {
            getChildGameObject(tutorialMenu, "tutor3").SetActive(false);
            showTutor("tutor4", "speed_slider", (int)(Screen.width * 0.7), (int)(Screen.width * 0.25));
            // Sounds the horn for the player, then points at the lever.
            beepButton();
            PlayerPrefs.SetInt("tutor3", 3);
        }
        else
        if (PlayerPrefs.GetInt("tutor4") == 0)
        {
            tutorialMenu.SetActive(false);
            getChildGameObject(tutorialMenu, "tutor4").SetActive(false);            
            PlayerPrefs.SetInt("tutor4", 4);
        }
        else
        if (PlayerPrefs.GetInt("tutor5") == 6)
        {
            tutorialMenu.SetActive(false);
            getChildGameObject(tutorialMenu, "tutor5").SetActive(false);
            // detachSlider only works with the tutorial hidden, so the menu is closed first. Then
            // the frozen approach turns into braking.
            detachSlider();
            PlayerPrefs.SetInt("tutor5", 5);
        }
        else
        if (PlayerPrefs.GetInt("tutor6") == 0)
        {
            getChildGameObject(tutorialMenu, "tutor6").SetActive(false);
            getChildGameObject(tutorialMenu, "tutor6_cabin2").SetActive(false);
            // The train is stopped at a station here, so this opens the doors and starts alighting
            // and boarding.
            closeDoors();
            tutorialMenu.SetActive(false);
            PlayerPrefs.SetInt("tutor6", 6);
        }
        else
        if (PlayerPrefs.GetInt("tutor7") == 0)
        {
            tutorialMenu.SetActive(false);
            getChildGameObject(tutorialMenu, "tutor7").SetActive(false);
            Share();
            PlayerPrefs.SetInt("tutor7", 7);
        }
        Debug.Log("Close tutor");
    }

    /// <summary>
    /// Clears the previous ride, hides the main menu and marks the session running. setLanguage
    /// stops acting from now on.
    /// </summary>
    public void StartGame()
    {
        Reset();
        mainMenu.SetActive(false);
        firstPress = true;
        state = 1;
    }

    /// <summary>
    /// Returns to the main and cabin-choice menus and hides both trains and cabins. The second exit
    /// calls SendStat.showAD and every other exit calls AdmobController.GameOver. Then it clears
    /// the ride.
    /// </summary>
    public void Back()
    {
        firstPress = true;
        mainMenu.SetActive(true);
        chooseMenu.SetActive(true);
        getChildGameObject(this.gameObject, "train1").SetActive(false);
        getChildGameObject(this.gameObject, "train2").SetActive(false);
        getChildGameObject(gameMenu, "cabin1").SetActive(false);
        getChildGameObject(gameMenu, "cabin2").SetActive(false);

        if (countGames == 1)
        {
            GetComponent<SendStat>().showAD();
        }
        else
        {
            GetComponent<AdmobController>().GameOver();
        }

        countGames++;

        Reset();
    }

    /// <summary>
    /// Destroys every tracked object and restores the camera, door indicators, sounds, start light,
    /// tutorials, flags and speed. PlayerPrefs is left alone, so distance, passengers, tutorial
    /// progress and unlocks carry over.
    /// </summary>
    private void Reset()
    {
        if (allBlocks.Count > 0)
        {
            for (int i = 0; i < allBlocks.Count; i++)
            {
                Destroy(allBlocks[i]);
            }
        }

        if (allRails.Count > 0)
        {
            for (int i = 0; i < allRails.Count; i++)
            {
                Destroy(allRails[i]);
            }
        }

        if (allRails2.Count > 0)
        {
            for (int i = 0; i < allRails2.Count; i++)
            {
                Destroy(allRails2[i]);
            }
        }

        if (trainArray.Count > 0)
        {
            for (int i = 0; i < trainArray.Count; i++)
            {
                Destroy(trainArray[i]);
            }
        }

        if (allRopes.Count > 0)
        {
            for (int i = 0; i < allRopes.Count; i++)
            {
                Destroy(allRopes[i]);
            }
        }

        if (allRopes2.Count > 0)
        {
            for (int i = 0; i < allRopes2.Count; i++)
            {
                Destroy(allRopes2[i]);
            }
        }

        if (stationArray.Count > 0)
        {
            for (int i = 0; i < stationArray.Count; i++)
            {
                Destroy(stationArray[i]);
            }
        }

        if (trafficLightArray.Count > 0)
        {
            for (int i = 0; i < trafficLightArray.Count; i++)
            {
                Destroy(trafficLightArray[i]);
            }
        }

        // The camera goes back to where it started, so the next chooseStart pre-builds from the
        // same origin as the first.
        this.gameObject.transform.position = camStartPosition;

        getChildGameObject(gameMenu, "display_cabin").SetActive(false);
        getChildGameObject(gameMenu, "display_cabin_passed").SetActive(false);
        getChildGameObject(gameMenu, "red").SetActive(true);
        getChildGameObject(gameMenu, "green").SetActive(false);
        getChildGameObject(gameMenu, "red_cabin2").SetActive(true);
        getChildGameObject(gameMenu, "green_cabin2").SetActive(false);

        // Only the stored boarding coroutine is stopped. The spawn chains end on their own because
        // both motion flags are cleared below.
        if (waitPassWaitCour != null) StopCoroutine(waitPassWaitCour);
        countpasstrain = 0;

        // Destroy takes effect at the end of the frame. Clearing the lists drops the references so
        // cleanup and repeatRails do not touch destroyed objects.
        allRails.Clear();
        allRails2.Clear();
        allBlocks.Clear();
        trainArray.Clear();
        allRopes.Clear();
        allRopes2.Clear();
        stationArray.Clear();
        trafficLightArray.Clear();

        if (stop.isPlaying) stop.Stop();
        if (start.isPlaying) start.Stop();
        if (run.isPlaying) run.Stop();
        if (train_s.isPlaying) train_s.Stop();
        if (beep.isPlaying) beep.Stop();
        if (closed_s.isPlaying) closed_s.Stop();
        if (opend_s.isPlaying) opend_s.Stop();
        if (cheer.isPlaying) cheer.Stop();

        getChildGameObject(traffic_lightStart, "red_light").SetActive(true);
        getChildGameObject(traffic_lightStart, "green_light").SetActive(false);

        // tutor
        getChildGameObject(tutorialMenu, "tutor1").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor2").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor2_cabin2").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor3").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor4").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor5").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor6").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor6_cabin2").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor7").SetActive(false);
        getChildGameObject(tutorialMenu, "tutor8").SetActive(false);
        tutorialMenu.SetActive(false);

        passedStation = false;
        runTrain = true;
        firstTrafficLight = true;
        stationStop = true;
        // Doors count as open again, so the lever stays pinned until the player closes them.
        openDoors = true;

        startMotion = false;
        stopMotion = false;
        startAddBlock = true;
        startRepeatRails = true;
        startSoundTrain = true;

        speedSlider.value = 0;
        speedSlider2.value = 0;
        speedCamera = 0;
        firstPress = false;
        endGame = false;

        // With the segment count back at 0, the next session places its first station again at
        // segment 40.
        countObjects = 0;
        state = 0;
        speedConst = 0.9f;
    }
}
