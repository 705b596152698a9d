/*
 * Runs one round of the food-cutting game. A food sprite slides back and forth across the top of
 * the screen. A tap either slices it at the centre or sends it whole to one plate, and each
 * landing changes a tilt rate that leans the wrestler body until it falls. Update drives movement,
 * input and the lean, while iTween completion callbacks (completeStart, completeMove,
 * completeRotateTempTween, completeChangeLevel, completeRestart) move the round forward, with
 * isCut and cnt_done_tween gating which step may run next. The fall is a paused Animator scrubbed
 * by the signed cut value; when it finishes, the body slides off and showScreenResult either shows
 * an ad or hands the score to MainController.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class PlayController : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the latest instance; other scripts reach this controller through Instance.
    /// </summary>
    private static PlayController _singleton;
    public static PlayController Instance
    {
        get { return _singleton; }
    }

    /// <summary>
    /// Perfect cuts in this round; completeMove compares it by equality with level2..level4, so a
    /// level-up fires only on the exact count.
    /// </summary>
    private int cnt_perfect = 0;

    private GameObject body;
	public GameObject food, plate_food_left, plate_food_right;
    public bool endGame = false;
    private GameObject food_left, food_right;
    /// <summary>
    /// Random value picked before each food; above .5 the food starts at the right edge and moves
    /// left.
    /// </summary>
    private float rand;
    /// <summary>
    /// Finished landing tweens for the current food; a landing is complete at 2. A whole-food
    /// flight starts it at 1 so its single callback reaches 2, a centre slice starts it at 0 for
    /// the two halves.
    /// </summary>
    private int cnt_done_tween = 0;

    /// <summary>
    /// Animator state names for the left and right falls, swapped per level in Start and
    /// completeChangeLevel.
    /// </summary>
    private string state_left = "fall_left";
    private string state_right = "fall_right";

    /// <summary>
    /// x of the food at the moment of the tap; decides the score in Update and the tilt change in
    /// completeMove.
    /// </summary>
    private float cut_pos = 0;
    /// <summary>
    /// Added to cut every frame during play; its sign gives the lean direction.
    /// </summary>
    private float tilt_rate = 0;

    /// <summary>
    /// Signed lean of the body: the round ends at |cut| &gt;= end_state and the fall animation
    /// finishes at 2 * end_state.
    /// </summary>
    private float cut = 0;
    private float end_state = 2f;
    private int score = 0;
    private Animator anim;
	private int level = 0;
	private Sprite[] foodSprites;
	private SpriteRenderer spriteRender;
    private Sprite[] sumoSpritesLevel1, sumoSpritesLevel2, sumoSpritesLevel3, sumoSpritesLevel4;
	private int randRange;

	private float time_float_to_plate = .4f;
	/// <summary>
	/// speed is the signed x step per frame; old_speed keeps the unsigned base that grows by .01
	/// per landing until it reaches .55.
	/// </summary>
	private float speed = .08f, old_speed = .08f;

	/// <summary>
	/// level2..level4 are perfect-cut counts within a round; sumo_level2..4 are matched against
	/// MainController.oldTotalPoint + score. Either one moves up a level only while
	/// MainController.levelSumo is the level just below.
	/// </summary>
	public int level2 = 20, level3 = 50, level4 = 100, sumo_level2 = 200, sumo_level3 = 1200, sumo_level4 = 3000;
    
    /// <summary>
    /// True while taps are ignored: during start-up, while the food is flying, and between foods.
    /// </summary>
    private bool isCut = true;
	/// <summary>
	/// Filled by SpriteSlicer2D.SliceSprite; ChildObjects of entry 0 are taken as the two halves.
	/// </summary>
	private List<SpriteSlicer2DSliceInfo> m_SlicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();

	/// <summary>
	/// Set once the fall clip reaches its end; stops cut growth and clip scrubbing until restart.
	/// </summary>
	private bool stopAnimationEndGame = false;

    public GameObject body_level1, body_level4, body_level2, body_level3;
    public Text txtScore;
    public Image imgPerfect;

	public GameObject plate_food_left_level1, plate_food_right_level1;
    
	public GameObject plate_food_left_level2, plate_food_right_level2;

    public GameObject plate_food_left_level3, plate_food_right_level3;

    public GameObject plate_food_left_level4, plate_food_right_level4;

	public GameObject mainScreen, playScreen;

	public Image panelMain, panelSetting, panelResult;
	public GameObject tempTween;

	/// <summary>
	/// Rounds played, wrapped to 0..5 and saved in PlayerPrefs; showScreenResult takes the ad path
	/// when it is 0.
	/// </summary>
	int count_play = 0;

    private string UnityAdsGameID = "YOUR_UNITY_ADS_GAME_ID";

    //Admob
    private string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    /// <summary>
    /// Assigned only by initAdmob.
    /// </summary>
    InterstitialAd interstitial;

    //sound
    public AudioClip cutNormal, cutMiss, cutPerfect, upLevel;
    public AudioSource audioSource;

    public ScrollRect scrollRect;


    // Use this for initialization
    void Awake () {
        // Latest instance wins; Instance returns this object from here on.
        _singleton = this;

        // Food sprites are indexed by Random.Range(0, 12), so this folder must hold at least 12.
        foodSprites = Resources.LoadAll<Sprite>("sprites/play/food");
        
        // Head sprites per level; showScreenResult uses index 0 of each.
        sumoSpritesLevel1 = Resources.LoadAll<Sprite>("sprites/play/level1");
        sumoSpritesLevel2 = Resources.LoadAll<Sprite>("sprites/play/level2");
        sumoSpritesLevel3 = Resources.LoadAll<Sprite>("sprites/play/level3");
        sumoSpritesLevel4 = Resources.LoadAll<Sprite>("sprites/play/level4");

		spriteRender = food.GetComponent<SpriteRenderer> ();
		
		iTween.Init(food);

        // Slices the food once so food_left and food_right exist; Start moves these halves to x =
        // -10 and completeStart destroys them.
        SpriteSlicer2D.SliceSprite(new Vector3(-15, -10, 0), new Vector3(-15, 10, 0), food, false, ref m_SlicedSpriteInfo);
        food_left = m_SlicedSpriteInfo[0].ChildObjects[0];
        food_right = m_SlicedSpriteInfo[0].ChildObjects[1];
        iTween.Init(food_left);
        iTween.Init(food_right);

        // A saved count of 5 means the next finished round reaches 0 and shows an ad, so the
        // interstitial is loaded now.
        count_play = PlayerPrefs.GetInt("count_play");

        if (count_play == 5)
        {
            initAdmob();
        }

        audioSource = GetComponent<AudioSource>();

        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(UnityAdsGameID, false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }
	

	
	void Start () {
        rand = Random.value;
        m_SlicedSpriteInfo.Clear();

        if (rand > 0.5f)
        {
			// A time of 0 places the food at the right edge at once; the speed is negated so it
			// moves left.
			iTween.MoveTo(food, iTween.Hash("x", 3.82f, "y", 2.75f, "time", 0));
            speed *= -1;
        }
        else
        {
			iTween.MoveTo(food, iTween.Hash("x", -3.82f, "y", 2.75f, "time", 0));
        }

		// A missing or zero saved level becomes level 1.
		level = Mathf.Max(PlayerPrefs.GetInt("level_sumo"), 1);

        switch(level)
        {
            case 1:
                body = body_level1;
                plate_food_left = plate_food_left_level1;
                plate_food_right = plate_food_right_level1;
                state_left = "fall_left";
                state_right = "fall_right";
                break;
            case 2:
                body = body_level2;
                plate_food_left = plate_food_left_level2;
                plate_food_right = plate_food_right_level2;
                state_left = "fall_left_level2";
                state_right = "fall_right_level2";
                break;
            case 3:
                body = body_level3;
                plate_food_left = plate_food_left_level3;
                plate_food_right = plate_food_right_level3; 
                state_left = "fall_left_level3";
                state_right = "fall_right_level3";
                break;
            case 4:
                body = body_level4;
                plate_food_left = plate_food_left_level4;
                plate_food_right = plate_food_right_level4; 
                state_left = "fall_left_level4";
                state_right = "fall_right_level4";
                break;
        }

        body.SetActive(true);

        // With speed 0 the clip never advances by itself; Update sets the pose directly from cut.
        anim = body.GetComponent<Animator>();
        anim.speed = 0;
        anim.enabled = true;

        randRange = Random.Range(0, 12);
        spriteRender.sprite = foodSprites[randRange];

        // Only the left half's tween calls completeStart, which is what first allows taps.
        iTween.MoveTo(food_left, iTween.Hash(
			"x", -10,
			"time", 0.1f,
			"oncomplete", "completeStart",
			"oncompletetarget", gameObject
		));

        iTween.MoveTo(food_right, iTween.Hash(
			"x", -10,
			"time", 0.1f
		));
	}

	/// <summary>
	/// Removes the start-up halves, shows the whole food upright and allows taps.
	/// </summary>
	void completeStart() {
        Destroy(food_left);
        Destroy(food_right);
		food.SetActive (true);
		food.transform.localRotation = Quaternion.Euler (0, 0, 0);
        isCut = false;
	}

    /// <summary>
    /// Grows the current body over .5s (to 1.1 for level 4, 1.2 otherwise), then
    /// completeChangeLevel swaps it. level is set at once, so the swap reads the new value.
    /// </summary>
    void changeLevel(int lv)
    {
		if (lv == 4) {
			iTween.ScaleTo (body, iTween.Hash(
				"x", 1.1f,
				"y", 1.1f,
				"time", .5f,
				"easetype", "easeInQuad",
				"oncomplete", "completeChangeLevel",
				"oncompletetarget", gameObject
			));
		} else {
            iTween.ScaleTo(body, iTween.Hash(
                "x", 1.2f,
                "y", 1.2f,
                "time", .5f,
                "easetype", "easeInQuad",
                "oncomplete", "completeChangeLevel",
                "oncompletetarget", gameObject
            ));
        }

        level =lv;

        MainController.Instance.levelSumo = lv;      
    }

	/// <summary>
	/// The old body is hidden and reset to scale 1 before body points to the new level's object.
	/// </summary>
	void completeChangeLevel() {
		body.SetActive (false);
		body.transform.localScale = new Vector3 (1f, 1f, 1f);

        switch (level)
        {
            case 1:
                body = body_level1;
                plate_food_left = plate_food_left_level1;
                plate_food_right = plate_food_right_level1;
                state_left = "fall_left";
                state_right = "fall_right";
                break;
            case 2:
                body = body_level2;
                plate_food_left = plate_food_left_level2;
                plate_food_right = plate_food_right_level2;
                state_left = "fall_left_level2";
                state_right = "fall_right_level2";
                break;
            case 3:
                body = body_level3;
                plate_food_left = plate_food_left_level3;
                plate_food_right = plate_food_right_level3;
                state_left = "fall_left_level3";
                state_right = "fall_right_level3";
                break;
            case 4:
                body = body_level4;
                plate_food_left = plate_food_left_level4;
                plate_food_right = plate_food_right_level4;
                state_left = "fall_left_level4";
                state_right = "fall_right_level4";
                break;
        }

        body.SetActive(true);

        // The new body's Animator is the one Update scrubs from cut from now on.
        anim = body.GetComponent<Animator>();
        anim.enabled = true;
    }
 
	// Update is called once per frame
    void Update () {
        if (!endGame)
        {
            if (!isCut)
            {
			    // The step is applied per frame at a fixed y, not scaled by frame time.
			    food.transform.position = new Vector3(food.transform.position.x + speed, 2.75f, 0);

                // At an edge the food is clamped, the speed grows by .01 while its size is under
                // .55, and the direction flips; for example .08 at the right edge becomes -.09.
                if (food.transform.position.x > 3.82f)
                {
				    food.transform.position  = new Vector3(3.82f, 2.75f, 0);

                    if (speed < .55f)
                    {
                        speed += .01f;
                    }
                    speed *= -1;
                }
                else if (food.transform.position.x < -3.82f)
                {
				    food.transform.position = new Vector3(-3.82f, 2.75f, 0);

                    if (speed > -.55f)
                    {
                        speed -= .01f;
                    }
                    speed *= -1;
                }

                // A tap counts only while the food is sliding; isCut stays true until the next
                // food is ready.
                if (Input.GetMouseButtonDown(0))
                {
					isCut = true;					

					// At x >= 1.62 the food flies whole to the right plate as a miss, and one
					// completeMove callback finishes the landing.
					if (food.transform.position.x >= 1.62f) {
						cnt_done_tween = 1;                      

						iTween.MoveTo(food, iTween.Hash(
						                        "x", plate_food_right.transform.position.x,
						                        "y", plate_food_right.transform.position.y,  
						                        "oncomplete", "completeMove",
						                        "time", time_float_to_plate,
						                        "easetype", "linear",
						                        "oncompletetarget", gameObject
                        ));

                        playSoundCutMiss();
                    } else if (food.transform.position.x <= -1.62f) {
						cnt_done_tween = 1;                    

						iTween.MoveTo(food, iTween.Hash(
						                        "x", plate_food_left.transform.position.x,
						                        "y", plate_food_left.transform.position.y,  
						                        "oncomplete", "completeMove",
						                        "time", time_float_to_plate,
						                        "easetype", "linear",
						                        "oncompletetarget", gameObject
							));

                        playSoundCutMiss();
                    } else {
			            // Inside (-1.62, 1.62) the food is cut in two along x = 0, and each half
			            // flies to its plate, so two callbacks are needed.
			            m_SlicedSpriteInfo.Clear();
						cnt_done_tween = 0;
                        SpriteSlicer2D.SliceSprite(new Vector3(0, -10, 0), new Vector3(0, 10, 0), food, false, ref m_SlicedSpriteInfo);
                        food_left = m_SlicedSpriteInfo[0].ChildObjects[0];
                        food_right = m_SlicedSpriteInfo[0].ChildObjects[1];

						iTween.MoveTo(food_left, iTween.Hash(
							"x", plate_food_left.transform.position.x,
							"y", plate_food_left.transform.position.y,  
							"oncomplete", "completeMove",
							"time", time_float_to_plate,
							"easetype", "linear",
							"oncompletetarget", gameObject
						));

						iTween.MoveTo(food_right, iTween.Hash(
							"x", plate_food_right.transform.position.x,
							"y", plate_food_right.transform.position.y,  
							"oncomplete", "completeMove",
							"time", time_float_to_plate,
							"easetype", "linear",
							"oncompletetarget", gameObject
						));                                               
                    }

					cut_pos = food.transform.position.x;               
               	
					// Within .3 of the centre is perfect: the banner pops in from scale 0 and the
					// score rises. Only perfect cuts score.
					if (cut_pos > -.3f && cut_pos < .3f) {
                        imgPerfect.gameObject.transform.localScale = new Vector3(0, 0, 1);
                        imgPerfect.CrossFadeAlpha(1f, 0f, false);

                        iTween.ScaleTo(imgPerfect.gameObject, iTween.Hash(
                            "x", 1,
                            "y", 1,
                            "time", .5f,
                            "easetype", "linear",
                            "oncompletetarget", gameObject,
                            "oncomplete", "completeScaleImgPerfect"
                        ));

                        score++;
                        playSoundCutPerfect();
					} else if (cut_pos < 1.62f && cut_pos > -1.62f) {
                        playSoundCutNormal();
                    } 
			                      
                }
            }

            // This runs every frame, not once per cut, because tilt_rate is per frame. For
            // example, .02 reaches end_state 2 after 100 frames.
            cut += tilt_rate;

            // The lean has reached end_state, so the round ends.
            if (Mathf.Abs(cut) >= end_state)
            {
				endGame = true;

				// count_play cycles 0..5. Reaching 5 loads the interstitial for the following
				// round, and reaching 0 sends this round's showScreenResult down the ad path.
				count_play++;
				count_play %= 6;

				if (count_play == 5) {
					initAdmob();
				}

				// The food goes off screen and its tween is stopped, so no completeMove arrives
				// after the end.
				food.transform.position = new Vector3 (0, 12, 0);

				iTween.Stop (food);
				food.SetActive (false);

				// Halves from a centre cut that has not landed yet are stopped and removed.
				if (food_left != null) {
					iTween.Stop (food_left);
					iTween.Stop (food_right);
					Destroy (food_left);
					Destroy (food_right);
				}

            }

            txtScore.text = score.ToString();
            MainController.Instance.txtCurrentPoint.text = score.ToString();
        }else if(cut < 0 && !stopAnimationEndGame)
        {
            cut += -.05f;
        }else if(cut > 0 && !stopAnimationEndGame)
        {
            cut += .05f;
        }

        if (!stopAnimationEndGame)
        {            
            // The clip's normalized time is |cut| / (2 * end_state): cut -1 shows the left clip at
            // .25, and the end of the round at 2 shows it at .5. A cut of 0 holds the left state
            // at time 0.
            if (cut <= 0)
            {
                anim.Play(state_left, -1, -cut / (end_state * 2));
            }
            else if (cut > 0)
            {
                anim.Play(state_right, -1, cut / (end_state * 2));
            }

            // At |cut| 4 the clip is done. The Animator is turned off, and after .5s the body
            // slides to x 15 or -15 at a per-level y; then showScreenResult runs.
            if (Mathf.Abs(cut) >= end_state * 2)
            {
                stopAnimationEndGame = true;
                anim.enabled = false;

                if (cut > 0)
                {
                    if (level == 1 || level == 2)
                        iTween.MoveTo(body, iTween.Hash(
                            "x", 15,
                            "y", -7.44f,
                            "time", .3f,
                            "delay", .5f,
                            "easetype", "linear",
                            "oncomplete", "showScreenResult",
                            "oncompletetarget", gameObject
                            ));
                    else if (level == 3)
                        iTween.MoveTo(body, iTween.Hash(
                            "x", 15,
                            "y", -6.93f,
                            "time", .3f,
                            "delay", .5f,
                            "easetype", "linear",
                            "oncomplete", "showScreenResult",
                            "oncompletetarget", gameObject
                            ));
                    else if (level == 4)
                        iTween.MoveTo(body, iTween.Hash(
                            "x", 15,
                            "y", -6.87f,
                            "time", .3f,
                            "delay", .5f,
                            "easetype", "linear",
                            "oncomplete", "showScreenResult",
                            "oncompletetarget", gameObject
                            ));
                }
                else
                {
                    if (level == 1 || level == 2)
                        iTween.MoveTo(body, iTween.Hash(
                            "x", -15,
                            "y", -7.44f,
                            "time", .3f,
                            "delay", .5f,
                            "easetype", "linear",
                            "oncomplete", "showScreenResult",
                            "oncompletetarget", gameObject
                            ));
                    else if (level == 3)
                        iTween.MoveTo(body, iTween.Hash(
                            "x", -15,
                            "y", -6.93f,
                            "time", .3f,
                            "delay", .5f,
                            "easetype", "linear",
                            "oncomplete", "showScreenResult",
                            "oncompletetarget", gameObject
                            ));
                    else if (level == 4)
                        iTween.MoveTo(body, iTween.Hash(
                            "x", -15,
                            "y", -6.87f,
                            "time", .3f,
                            "delay", .5f,
                            "easetype", "linear",
                            "oncomplete", "showScreenResult",
                            "oncompletetarget", gameObject
                            ));
                }
            }
        }
    }

    /// <summary>
    /// Creates a new interstitial and starts loading it; showScreenResult shows it only if IsLoaded
    /// returns true.
    /// </summary>
    private void initAdmob()
    {
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    void completeScaleImgPerfect()
    {
        imgPerfect.CrossFadeAlpha(0f, 0.2f, false);
    }

    /// <summary>
    /// Every ad result leads to the result screen; count_play is already 1 here, so this call takes
    /// the non-ad branch.
    /// </summary>
    void AdCallbackHandle(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                showScreenResult();
                break;
            case ShowResult.Skipped:
                showScreenResult();
                break;
            case ShowResult.Failed:
                showScreenResult();
                break;
        }
    }

	/// <summary>
	/// With count_play 0 an ad is chosen at random, and count_play is raised before recursing so
	/// the second call shows the results. For example, Random .7 shows the interstitial if it is
	/// loaded, sets 1, recurses into the result branch and then saves 1.
	/// </summary>
	public void showScreenResult(){
        if(count_play == 0)
        {
            if (Random.value >= .5f)
            {
                if(interstitial.IsLoaded())
                {
                    interstitial.Show();
                }
                count_play++;
                showScreenResult();
            }
            else if (Advertisement.IsReady())
            {
                var options = new ShowOptions { resultCallback = AdCallbackHandle };
                Advertisement.Show("defaultZone", options);
                count_play++;
            }
            else
            {
                // No ad is ready, so the result screen is shown straight away.
                count_play++;
                showScreenResult();
            }
            // Saved after the branch so the next launch continues the cycle.
            PlayerPrefs.SetInt("count_play", count_play);
        }
        else
        {
            // The fall left the body parts rotated and the Animator is off, so each part is found
            // by its name in the hierarchy and set upright.
            Transform _head = body.transform.Find("Head");
            Transform _leftArm = body.transform.Find("Left Arm");
            Transform _leftHand = _leftArm.transform.Find("Left Hand");
            Transform _plateFoodLeft = _leftHand.transform.Find("Plate food left");
            Transform _rightArm = body.transform.Find("Right Arm");
            Transform _rightHand = _rightArm.transform.Find("Right Hand");
            Transform _plateFoodRight = _rightHand.transform.Find("Plate food right");
            Transform _leftLeg = body.transform.Find("Left Leg");
            Transform _leftFoot = _leftLeg.transform.Find("Left foot");
            Transform _rightLeg = body.transform.Find("Right Leg");
            Transform _rightFoot = _rightLeg.transform.Find("Right Foot");

            body.transform.rotation = Quaternion.Euler(0, 0, 0);
            _head.rotation = Quaternion.Euler(0, 0, 0);
            _leftArm.rotation = Quaternion.Euler(0, 0, 0);
            _leftHand.rotation = Quaternion.Euler(0, 0, 0);
            _plateFoodLeft.rotation = Quaternion.Euler(0, 0, 0);
            _rightArm.rotation = Quaternion.Euler(0, 0, 0);
            _rightHand.rotation = Quaternion.Euler(0, 0, 0);
            _plateFoodRight.rotation = Quaternion.Euler(0, 0, 0);
            _leftLeg.rotation = Quaternion.Euler(0, 0, 0);
            _leftFoot.rotation = Quaternion.Euler(0, 0, 0);
            _rightLeg.rotation = Quaternion.Euler(0, 0, 0);
            _rightFoot.rotation = Quaternion.Euler(0, 0, 0);

            // Puts the plates back at the level's rest positions and sets the head to its first
            // sprite.
            switch (level)
            {
                case 1:
                    _plateFoodLeft.localPosition = new Vector3(-0.33f, 1.26f, 0);
                    _plateFoodRight.localPosition = new Vector3(0.32f, 1.27f, 0);

                    _head.GetComponent<SpriteRenderer>().sprite = sumoSpritesLevel1[0];
                    break;
                case 2:
                    _plateFoodLeft.localPosition = new Vector3(-0.47f, 1.57f, 0);
                    _plateFoodRight.localPosition = new Vector3(0.4f, 1.62f, 0);

                    _head.GetComponent<SpriteRenderer>().sprite = sumoSpritesLevel2[0];
                    break;
                case 3:
                    _plateFoodLeft.localPosition = new Vector3(-0.63f, 1.63f, 0);
                    _plateFoodRight.localPosition = new Vector3(0.54f, 1.64f, 0);

                    _head.GetComponent<SpriteRenderer>().sprite = sumoSpritesLevel3[0];
                    break;
                case 4:
                    _plateFoodLeft.localPosition = new Vector3(-0.48f, 1.79f, 0);
                    _plateFoodRight.localPosition = new Vector3(0.51f, 1.87f, 0);

                    _head.GetComponent<SpriteRenderer>().sprite = sumoSpritesLevel4[0];
                    break;
            }
            playScreen.SetActive(false);
            mainScreen.SetActive(true);
            MainController.Instance.showResult(score);
        }     
	}

    /// <summary>
    /// Resets round state without reloading level or count_play; taps resume only when
    /// completeRestart runs.
    /// </summary>
    public void restart() 
    {
        MainController.Instance.takeScreenshot = false;

        imgPerfect.CrossFadeAlpha(0f, 0f, false);

        endGame = false;

        end_state = 2f;
		speed = .08f;
		old_speed = .08f;
		cnt_done_tween = 0;

		cut_pos = 0;
		tilt_rate = 0;

        cut = 0;
        score = 0;
        cnt_perfect = 0;


        stopAnimationEndGame = false;

        if (anim != null)
        {
            anim.enabled = true;
        }

        rand = Random.value;
        m_SlicedSpriteInfo.Clear();

        food.SetActive(true);

        if (rand > 0.5f)
        {
			// A zero-time tween still completes through iTween, which calls completeRestart to
			// allow taps.
			iTween.MoveTo(food, iTween.Hash(
				"x", 3.82f, 
				"y", 2.75f, 
				"time", 0,
				"oncomplete", "completeRestart",
				"oncompletetarget", gameObject
			));
            speed *= -1;
        }
        else
        {
			iTween.MoveTo(food, iTween.Hash(
				"x", -3.82f, 
				"y", 2.75f, 
				"time", 0,
				"oncomplete", "completeRestart",
				"oncompletetarget", gameObject
			));
        }
    }

    void completeRestart()
    {
        isCut = false;
    }

    /// <summary>
    /// Sounds play only when MainController.Instance.soundOn is 0.
    /// </summary>
    void playSoundUpLevel()
    {
        if (MainController.Instance.soundOn == 0)
        {
            this.audioSource.PlayOneShot(upLevel);
        }
    }
    void playSoundCutNormal()
    {
        if(MainController.Instance.soundOn == 0){
            this.audioSource.PlayOneShot(cutNormal);
        }
    }

    void playSoundCutMiss()
    {
        if (MainController.Instance.soundOn == 0)
        {
            this.audioSource.PlayOneShot(cutMiss);
        }
    }

    void playSoundCutPerfect()
    {
        if (MainController.Instance.soundOn == 0)
        {
            this.audioSource.PlayOneShot(cutPerfect);
        }
    }

    /// <summary>
    /// Called by each landing tween, but acts only once cnt_done_tween reaches 2. It sets the next
    /// speed, updates tilt_rate from cut_pos and waits .5s through tempTween before the next food.
    /// </summary>
    void completeMove()
    {
		cnt_done_tween++;

		if (cnt_done_tween == 2) {
            // The base grows .01 per landing until it reaches .55; for example .08 becomes .09.
            // speed gets the positive base, and completeRotateTempTween may flip it.
            if (old_speed < .55f)
            {
                old_speed += .01f;
            }

            speed = old_speed;

            rand = Random.value;

            food.SetActive(false);

            Destroy(food_left);
            Destroy(food_right);

            // A perfect cut replaces the tilt rate with a small one toward its own side, at least
            // .001. For example, cut_pos .15 gives .15/150 = .001. Tilt already gathered in cut
            // is not undone.
            if (cut_pos > -.3f && cut_pos < .3f)
            {
                cnt_perfect++;

                if (cut_pos > 0)
                {
                    tilt_rate = Mathf.Max(cut_pos / 150f, .001f);
                }
                else
                {
                    tilt_rate = Mathf.Min(cut_pos / 150f, -.001f);
                }

                // Exact equality, so the level-up fires only on the landing where cnt_perfect or
                // the total meets the threshold, and only from the level just below.
                if ((cnt_perfect == level2 || (MainController.Instance.oldTotalPoint + score) == sumo_level2)
                    && MainController.Instance.levelSumo == 1)
                {
                    changeLevel(2);
                    playSoundUpLevel();
                }
                else if ((cnt_perfect == level3 || (MainController.Instance.oldTotalPoint + score) == sumo_level3)
                    && MainController.Instance.levelSumo == 2)
                {
                    changeLevel(3);
                    playSoundUpLevel();
                }
                else if ((cnt_perfect == level4 || (MainController.Instance.oldTotalPoint + score) == sumo_level4)
                    && MainController.Instance.levelSumo == 3)
                {
                    changeLevel(4);
                    playSoundUpLevel();
                }
            }
            else if (tilt_rate > 0)
            {
                // The whole-food threshold in Update is 1.62, so a tap at 1.63 flies whole yet
                // adds 1.63 / 150, about .011.
                if (cut_pos >= 1.64f)
                {
                    tilt_rate += .02f;
                }
                else if (cut_pos > 0)
                {
                    tilt_rate += cut_pos / 150f;
                }
                else
                {
                    tilt_rate = Mathf.Min(cut_pos / 150f, -.001f);
                }
            }
            else if (tilt_rate <= 0)
            {
                // Mirrors the right case. A cut_pos of exactly 0 counts as left and gives -.001.
                if (cut_pos <= -1.64f)
                {
                    tilt_rate -= .02f;
                }
                else if (cut_pos < 0)
                {
                    // cut_pos is negative here, so adding it pushes the rate further left; -.6
                    // adds -.004.
                    tilt_rate += cut_pos / 150f;
                }
                else if (cut_pos > 0)
                {
                    // A right cut while leaning left replaces the rate with a right one; a full
                    // miss at 1.64 gives about .011.
                    tilt_rate = Mathf.Max(cut_pos / 150f, .001f);
                }
                else
                {
                    tilt_rate = Mathf.Min(cut_pos / 150f, -.001f);
                }
            }

			// tempTween is reset and turned to 10 degrees over .5s only as a timer; its callback
			// starts the next food.
			tempTween.transform.rotation = Quaternion.Euler (0, 0, 0);
			iTween.RotateTo (tempTween, iTween.Hash(
				"z", 10,
				"time", .5f,
				"easetype", "linear",
				"oncompletetarget", gameObject,
				"oncomplete", "completeRotateTempTween" 
			));
		}
    }

	/// <summary>
	/// Starts the next food unless the round ended meanwhile. It places the food at the edge chosen
	/// by rand, flips speed for a right start, resets the landing count and picks a new sprite.
	/// </summary>
	void completeRotateTempTween() {
        if (!endGame)
        {
            isCut = false;

            if (rand > 0.5f)
            {
				food.transform.position = new Vector3 (3.82f, 2.75f, 0);
                speed *= -1;
            }
            else
            {
				food.transform.position = new Vector3 (-3.82f, 2.75f, 0);
            }

			cnt_done_tween = 0;

			randRange = Random.Range (0, 12);
			spriteRender.sprite = foodSprites [randRange];

			food.SetActive (true);
        }
	}      
}
