/*
 * Runs the game's front-end screens: an intro where the wrestler body drops in and a pulsing
 * tap-to-play prompt appears, a settings panel, and a result panel that counts scores up and then
 * saves them. Almost every transition is a chain of iTween tweens whose oncomplete callbacks name
 * the next method of this class by string, so renaming such a method quietly breaks its chain.
 * Scores, the unlocked level and the sound flag persist through PlayerPrefs, and scores also go to
 * leaderboards while PlayGameServices reports a sign-in. Text, fonts and sprites switch between
 * Japanese and English by the system language. Other scripts reach the object through Instance,
 * and play() hands control to PlayController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainController : MonoBehaviour {
	/// <summary>
	/// Set in Awake and never cleared, so Instance returns null until the first Awake has run.
	/// </summary>
	private static MainController _singleton;
	public static MainController Instance{
		get
		{
			return _singleton;
		}
	}
		
    /// <summary>
    /// Horizontal strip of the four ranks; onScroll, DragEnd and UpdateDrag treat its normalized
    /// position as a percent from 0 to 100.
    /// </summary>
    public ScrollRect scrollRect;


	public GameObject mainScreen;
	public GameObject playScreen;
	public GameObject bodyLevel1;
    public GameObject bodyLevel2;
    public GameObject bodyLevel3;
    public GameObject bodyLevel4;
    public Image imgTitle;
	public Button btnSetting;
	public Button btnTapToPlay;
	public Image imgTapToPlay;


	public Button btnBack;
	public Button btnVote;
	public Button btnSound;
	public Button btnMail;
	public Image imgSetting;

	public Image panelMain;
	public Image panelSetting;
	public Image panelResult;
	public Image imgGo;

	public Text txtCurrentPoint;
    public Text txtBestPoint;
	public Text txtTotalPoint;

    /// <summary>
    /// Carries values for tweens: its position x and z hold the best and total counters while
    /// showResult counts them up, and goToMain rotates it only to get a delayed callback.
    /// </summary>
    public GameObject tempTween;
    /// <summary>
    /// Its y angle mirrors the scroll position in percent, so DragEnd can tween it and UpdateDrag
    /// can copy it back into scrollRect.
    /// </summary>
    public GameObject tempTween1;
    public Button btnDetectTouch;

    /// <summary>
    /// The wrestler object for levelSumo, picked in getDataLocal and again in onCompleteTween.
    /// </summary>
    GameObject body;

	/// <summary>
	/// Alternates each step of loopScaleTapToPlay: true means the next tween shrinks the prompt,
	/// false means it grows it back.
	/// </summary>
	bool scale;

	Animator anim;

	/// <summary>
	/// Best score as it stood before the current result is saved. showResult and
	/// onupdateTweenTotalPoint compare against it, and only saveDataLocal raises it, after the
	/// count-up has ended.
	/// </summary>
	int oldBestPoint;
	public int oldTotalPoint;
	/// <summary>
	/// 0 on the main screen, 1 in settings, 2 on the result panel; Update chooses between quitting
	/// and back() from it.
	/// </summary>
	int currentScreen;
	int currentScore;
	/// <summary>
	/// Once true, onCompleteTween captures no more screenshots for the rest of this object's life.
	/// </summary>
	public bool takeScreenshot;

    public AudioSource audioSource;
	public AudioClip clickButton;
	public AudioClip highScore;
	public Sprite spriteSoundOFF;
	public Sprite spriteSoundON;
	/// <summary>
	/// Stored under "sound_on": 0 means sound on and any other value off, so a missing key, read as
	/// 0, starts with sound on.
	/// </summary>
	public int soundOn;

    /// <summary>
    /// Reads the system language on every call, so each localized choice below follows the current
    /// device setting rather than the one at startup.
    /// </summary>
    private void checkLanguage()
    {
        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            isJapanese = true;
        }
        else
        {
            isJapanese = false;
        }
    }

	private void Awake()
	{
        Application.targetFrameRate = 300;

        // Resources.Load gives null for a missing path and the cast keeps it null, so a missing
        // font only shows up when showResult assigns it.
        HonyaJi = (Font)Resources.Load("Fonts/HonyaJi-Re");
        Mocha = (Font)Resources.Load("Fonts/Mocha Mattari");

        settingSpriteEn = Resources.Load<Sprite>("Sprites/Setting/setting_en");
        settingSpriteJa = Resources.Load<Sprite>("Sprites/Setting/setting_ja");

        mainTapToPlaySpriteEn = Resources.Load<Sprite>("Sprites/Main/tap_to_play_en");
        mainTapToPlaySpriteJa = Resources.Load<Sprite>("Sprites/Main/tap_to_play_ja");
        mainGoEn = Resources.Load<Sprite>("Sprites/Main/go_en");
        mainGoJa = Resources.Load<Sprite>("Sprites/Main/go_ja");

        titleSumoEn = Resources.Load<Sprite>("Sprites/Main/app_name_en");
        titleSumoJa = Resources.Load<Sprite>("Sprites/Main/app_name_ja");

        soundOn = PlayerPrefs.GetInt("sound_on");

        // The icon shows the stored state the same way sound() does: the ON sprite for 0, the OFF
        // sprite for anything else.
        if (soundOn == 0)
        {
            btnSound.GetComponent<Image>().sprite = spriteSoundON;
        }
        else
        {
            btnSound.GetComponent<Image>().sprite = spriteSoundOFF;
        }


		_singleton = this;
		// Must run before Start, which disables anim and tweens body, both of which getDataLocal
		// sets.
		getDataLocal();

		// Stays hidden until completeScaleTitle shows it at the end of the intro chain.
		btnTapToPlay.gameObject.SetActive (false);
        checkLanguage();
        // Sign-in and leaderboard events are set up only for non-Japanese system languages;
        // saveDataLocal and leaderBoard still check isSignedIn on their own.
        if (!isJapanese)
        {
            if (!PlayGameServices.isSignedIn())
            {
                PlayGameServices.authenticate();
            }
            // OnDestroy removes every one of these handlers, which does no harm even when they
            // were never added.
            GPGManager.authenticationSucceededEvent += GPGManager_authenticationSucceededEvent;
            GPGManager.authenticationFailedEvent += GPGManager_authenticationFailedEvent;
            GPGManager.submitScoreFailedEvent += GPGManager_submitScoreFailedEvent;
            GPGManager.submitScoreSucceededEvent += GPGManager_submitScoreSucceededEvent;
            GPGManager.loadScoresSucceededEvent += GPGManager_loadScoresSucceededEvent;
            GPGManager.loadScoresFailedEvent += GPGManager_loadScoresFailedEvent;
        }        
	}

    // The events are static, so they would otherwise keep this object alive after it is destroyed.
    private void OnDestroy()
    {
        GPGManager.authenticationSucceededEvent -= GPGManager_authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= GPGManager_authenticationFailedEvent;
        GPGManager.submitScoreFailedEvent -= GPGManager_submitScoreFailedEvent;
        GPGManager.submitScoreSucceededEvent -= GPGManager_submitScoreSucceededEvent;
        GPGManager.loadScoresSucceededEvent -= GPGManager_loadScoresSucceededEvent;
        GPGManager.loadScoresFailedEvent -= GPGManager_loadScoresFailedEvent;
    }


	public void getDataLocal()
	{
        // GetInt returns 0 for a missing key and Max lifts that to 1, so a fresh install starts at
        // level 1. Only the values 1 to 4 have a case below.
        levelSumo = Mathf.Max(PlayerPrefs.GetInt("level_sumo"),1);
        switch (levelSumo)
        {
            case 1:
                body = bodyLevel1;
                state_left = "fall_left";
                break;
            case 2:
                body = bodyLevel2;
                state_left = "fall_left_level2";
                break;
            case 3:
                body = bodyLevel3;
                state_left = "fall_left_level3";
                break;
            case 4:
                body = bodyLevel4;
                state_left = "fall_left_level4";
                break;
        }
        body.SetActive(true);
        // Parks the body high above its resting place; Start tweens its y down from here.
        body.transform.position = new Vector2(0.03f, 12.42f);
        // Start disables this Animator and compeleteMoveBody enables it again, frozen on
        // state_left.
        anim = body.GetComponent<Animator>();
		
		oldTotalPoint = PlayerPrefs.GetInt ("total_perfect");
		oldBestPoint = PlayerPrefs.GetInt ("best_perfect");

		// These labels keep the stored values until a result is shown.
		txtTotalPoint.text = oldTotalPoint.ToString ();
		txtBestPoint.text = oldBestPoint.ToString ();
	}


    /// <summary>
    /// Scrolls to a rank and shows which ranks are unlocked. For a given sumo, the figures from 2
    /// up to sumo use their normal image, the rest use their black image, and only the name of that
    /// rank is shown. Example: sumo 3 gives position (3-1)*0.33 = 0.66, sumo2 and sumo3 normal,
    /// sumo4 black, and nameSumo3 alone visible. The request labels are hidden first and come back
    /// only through CompleteDrag.
    /// </summary>
    private void showRequest(int sumo)
    {
        scrollRect.horizontalNormalizedPosition = (sumo-1) * 0.33f;
        txtBestRequest.gameObject.SetActive(false);
        txtTotalRequest.gameObject.SetActive(false);
        txtBestPointRequest.gameObject.SetActive(false);
        txtTotalPointRequest.gameObject.SetActive(false);

        switch (sumo)
        {
            case 1:
                sumo2.enabled = false;
                blackSumo2.enabled = true;
                sumo3.enabled = false;
                blackSumo3.enabled = true;
                sumo4.enabled = false;
                blackSumo4.enabled = true;
                nameSumo1.enabled = true;
                nameSumo2.enabled = false;
                nameSumo3.enabled = false;
                nameSumo4.enabled = false;
                break;
            case 2:
                sumo2.enabled = true;
                blackSumo2.enabled = false;
                sumo3.enabled = false;
                blackSumo3.enabled = true;
                sumo4.enabled = false;
                blackSumo4.enabled = true;
                nameSumo1.enabled = false;
                nameSumo2.enabled = true;
                nameSumo3.enabled = false;
                nameSumo4.enabled = false;
                break;
            case 3:
                sumo2.enabled = true;
                blackSumo2.enabled = false;
                sumo3.enabled = true;
                blackSumo3.enabled = false;
                sumo4.enabled = false;
                blackSumo4.enabled = true;
                nameSumo1.enabled = false;
                nameSumo2.enabled = false;
                nameSumo3.enabled = true;
                nameSumo4.enabled = false;
                break;
            case 4:
                sumo2.enabled = true;
                blackSumo2.enabled = false;
                sumo3.enabled = true;
                blackSumo3.enabled = false;
                sumo4.enabled = true;
                blackSumo4.enabled = false;
                nameSumo1.enabled = false;
                nameSumo2.enabled = false;
                nameSumo3.enabled = false;
                nameSumo4.enabled = true;
                break;
        }
    }

	/// <summary>
	/// Persists one finished round and sends it to the leaderboards. The total becomes
	/// oldTotalPoint + score, the best is replaced only by a strictly greater score, and levelSumo
	/// is written as it stands. oldTotalPoint is raised only after the prefs are written, so a
	/// second call for the same round would add its score again. Example: total 120, best 10 and
	/// score 15 store total 135 and best 15, and submit both.
	/// </summary>
	public void saveDataLocal(int score)
	{
        


        PlayerPrefs.SetInt ("level_sumo", levelSumo);
		PlayerPrefs.SetInt ("total_perfect", oldTotalPoint + score);
		if (oldBestPoint < score) {
			PlayerPrefs.SetInt ("best_perfect", score);
			oldBestPoint = score;
		}

        // Writes all PlayerPrefs to disk, including the sound_on value that sound() sets without
        // saving.
        PlayerPrefs.Save ();

		// Read back from the prefs, so the submitted best is the stored one whether or not this
		// call raised it.
		int bestScore = PlayerPrefs.GetInt ("best_perfect");
		oldTotalPoint = oldTotalPoint + score;

        if (PlayGameServices.isSignedIn() == true)
        {
            PlayGameServices.submitScore(leaderboardTotalPerfect, oldTotalPoint);
            PlayGameServices.submitScore(leaderboardBestPerfect, bestScore);
        }
    }

    /// <summary>
    /// Leaderboard ids passed to submitScore.
    /// </summary>
    string leaderboardTotalPerfect = "YOUR_LEADERBOARD_TOTAL_PERFECT_ID";
    string leaderboardBestPerfect = "YOUR_LEADERBOARD_BEST_PERFECT_ID";


    /// <summary>
    /// Shows the result panel for a finished round and counts the labels up to their new values;
    /// saving follows in onCompleteTween when the count-up ends. It hides the main and setting
    /// panels and the touch catcher, localizes the labels and sets their layout per language, and
    /// scrolls the rank strip to levelSumo. Setting currentScreen to 2 makes Escape return to the
    /// main screen.
    /// </summary>
    public void showResult(int score)
	{
		// Kept for onupdateTweenTotalPoint and onCompleteTween, which run later from tween
		// callbacks and take no argument.
		currentScore = score;

		panelMain.gameObject.SetActive (false);
		panelSetting.gameObject.SetActive (false);
		panelResult.gameObject.SetActive (true);
        btnDetectTouch.gameObject.SetActive(false);
        checkLanguage();
        if (isJapanese)
        {
            txtBest.font = HonyaJi;
            txtBest.text = "ベスト";

            txtTotal.font = HonyaJi;
            txtTotal.text = "合計成績";

            txtBestRequest.font = HonyaJi;
            txtBestRequest.text = "ベスト";

            txtTotalRequest.font = HonyaJi;
            txtTotalRequest.text = "合計成績";

            nameSumo1.font = HonyaJi;
            nameSumo1.text = "小結";
            nameSumo2.font = HonyaJi;
            nameSumo2.text = "関脇";
            nameSumo3.font = HonyaJi;
            nameSumo3.text = "大関";
            nameSumo4.font = HonyaJi;
            nameSumo4.text = "横綱";

            // Zero offsets make each rect fill its anchor box exactly, so the anchor values alone
            // place the labels; each language branch has its own set of boxes.
            txtBest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtBest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtBest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.3522553f, 0.5802376f);
            txtBest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.6567447f, 0.6805249f);

            txtTotal.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtTotal.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtTotal.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.1555106f, 0.503f);
            txtTotal.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.6567447f, 0.5995249f);

            txtBestPoint.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtBestPoint.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtBestPoint.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.6907659f, 0.5802376f);
            txtBestPoint.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.9174609f, 0.6805249f);

            txtTotalPoint.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtTotalPoint.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtTotalPoint.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.6907659f, 0.5f);
            txtTotalPoint.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.9174609f, 0.5995249f);

            txtBestRequest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtBestRequest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtBestRequest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.3865715f, 0.047f);
            txtBestRequest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.6115715f, 0.09242466f);

            txtTotalRequest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtTotalRequest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtTotalRequest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.3354286f, 0.003712329f);
            txtTotalRequest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.6115715f, 0.051f);

            txtBestPointRequest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtBestPointRequest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtBestPointRequest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.643f, 0.047f);
            txtBestPointRequest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.78f, 0.09584932f);

            txtTotalPointRequest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtTotalPointRequest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtTotalPointRequest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.643f, 0.003712329f);
            txtTotalPointRequest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.78f, 0.051f);
        }
        else
        {
            txtBest.font = Mocha;
            txtBest.text = "BEST";

            txtTotal.font = Mocha;
            txtTotal.text = "TOTAL";

            txtBestRequest.font = Mocha;
            txtBestRequest.text = "BEST";

            txtTotalRequest.font = Mocha;
            txtTotalRequest.text = "TOTAL";

            nameSumo1.font = Mocha;
            nameSumo1.text = "Komuzubi";
            nameSumo2.font = Mocha;
            nameSumo2.text = "Sekiwake";
            nameSumo3.font = Mocha;
            nameSumo3.text = "Ozeki";
            nameSumo4.font = Mocha;
            nameSumo4.text = "Yokozuna";

            txtBest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtBest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtBest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.2611841f, 0.5802376f);
            txtBest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5644574f, 0.6805249f);

            txtTotal.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtTotal.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtTotal.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.062f, 0.503f);
            txtTotal.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5644574f, 0.5995249f);

            txtBestPoint.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtBestPoint.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtBestPoint.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5971177f, 0.5802376f);
            txtBestPoint.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.825f, 0.6805249f);

            txtTotalPoint.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtTotalPoint.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtTotalPoint.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5971177f, 0.5f);
            txtTotalPoint.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.825f, 0.5995249f);

            txtBestRequest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtBestRequest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtBestRequest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.3097143f, 0.047f);
            txtBestRequest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5344286f, 0.09242466f);

            txtTotalRequest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtTotalRequest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtTotalRequest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.2583269f, 0.003712329f);
            txtTotalRequest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5344286f, 0.051f);

            txtBestPointRequest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtBestPointRequest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtBestPointRequest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5658571f, 0.047f);
            txtBestPointRequest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.7028572f, 0.09584932f);

            txtTotalPointRequest.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            txtTotalPointRequest.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            txtTotalPointRequest.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5658571f, 0.003712329f);
            txtTotalPointRequest.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.7028572f, 0.051f);
        }
        showRequest(levelSumo);
		
        // Clears any highlight color left from an earlier high score; only the Japanese new-best
        // branch below sets it again.
        txtBest.color = new Color(1f, 1f, 1f);
		currentScreen = 2;

        // Seeds the counters: x holds the old best and z the old total, which the tweens below
        // move and onupdateTweenTotalPoint reads every frame.
        tempTween.transform.position = new Vector3(oldBestPoint, tempTween.transform.rotation.eulerAngles.y, oldTotalPoint);

		txtTotalPoint.text = oldTotalPoint.ToString ();

		// Only a strictly greater score counts as a new best; an equal score takes the other
		// branch.
		if (score > oldBestPoint)
		{
            // After a half-second delay and over one second, z runs from the old total to the old
            // total plus score, and x from the old best to score. Example: total 120, best 10 and
            // score 15 count the total from 120 to 135 and the best from 10 to 15.
            iTween.MoveTo(tempTween, iTween.Hash("z", oldTotalPoint + score, "x", score, "easetype", "linear", "time", 1, "delay", 0.5f, "onupdate", "onupdateTweenTotalPoint", "onupdatetarget", this.gameObject, "oncomplete", "onCompleteTween", "oncompletetarget", this.gameObject));
            if (!isJapanese)
            {
                // English marks a new best with the imgNew badge at full scale, while Japanese
                // changes the text and color of txtBest instead.
                imgNew.transform.localScale = new Vector3(1f, 1f, 0f);
            }
            else
            {
                txtBest.font = HonyaJi;
                txtBest.text = "新記録";
                txtBest.color = new Color(1.0f, 0.76f, 0.22f);
            }
            playSoundHighScore();
		}
		else {
            if (!isJapanese)
            {
                imgNew.transform.localScale = new Vector3(0f, 0f, 0f);
            }
            if (score > 0)
            {
                // Only z is given, so only the total counts up and the best label keeps its old
                // value.
                iTween.MoveTo(tempTween, iTween.Hash("z", oldTotalPoint + score, "easetype", "linear", "time", 1, "delay", 0.5f, "onupdate", "onupdateTweenTotalPoint", "onupdatetarget", this.gameObject, "oncomplete", "onCompleteTween", "oncompletetarget", this.gameObject));
            }
            else
            {
                // With a zero score nothing is tweened and onCompleteTween runs at once, so the
                // save and the screenshot still happen.
                txtTotalPoint.text = oldTotalPoint.ToString();
                onCompleteTween();
            }
		}
	}


	void playSoundHighScore()
	{
		if(soundOn == 0)
		{
			audioSource.PlayOneShot (highScore);
		}
	}

	/// <summary>
	/// Runs every frame of the count-up tween. Ceil turns the interpolated floats into whole
	/// numbers, so a part-way value such as 127.3 shows as 128. The best label moves only when the
	/// round beats the old best, and that value stays fixed until saveDataLocal runs after the
	/// tween.
	/// </summary>
	void onupdateTweenTotalPoint()
	{
        txtTotalPoint.text = Mathf.Ceil(tempTween.transform.localPosition.z).ToString ();

		if (currentScore > oldBestPoint)
		{
			txtBestPoint.text = Mathf.Ceil(tempTween.transform.localPosition.x).ToString ();
		}
	}


	/// <summary>
	/// Runs at the end of the count-up, or at once for a zero score. The first call captures
	/// "image.png" for shareFacebook. The round is then saved, and body, state_left and anim are
	/// picked again from levelSumo, a public field that is read afresh here. btnDetectTouch, hidden
	/// in showResult, is enabled again only after the save.
	/// </summary>
	void onCompleteTween()
	{
		if(!takeScreenshot)
		{
			Application.CaptureScreenshot ("image.png");
			takeScreenshot = true;
		}

		saveDataLocal (currentScore);
        switch (levelSumo)
        {
            case 1:
                body = bodyLevel1;
                state_left = "fall_left";
                break;
            case 2:
                body = bodyLevel2;
                state_left = "fall_left_level2";
                break;
            case 3:
                body = bodyLevel3;
                state_left = "fall_left_level3";
                break;
            case 4:
                body = bodyLevel4;
                state_left = "fall_left_level4";
                break;
        }
        anim = body.GetComponent<Animator>();
        btnDetectTouch.gameObject.SetActive(true);
    }


	/// <summary>
	/// Escape quits from the main screen and calls back() from settings or the result panel.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(currentScreen == 0)
			{
				Application.Quit ();
			}
			else if(currentScreen == 1 || currentScreen == 2){
				back ();
			}
		}
	}

	/// <summary>
	/// Starts the intro chain. The body falls in 0.75 s from its parked height to a y that depends
	/// on the level, and completeMoveBody, completeScaleTitle and loopScaleTapToPlay then follow
	/// through oncomplete callbacks.
	/// </summary>
	void Start()
	{
        checkLanguage();
        if (!isJapanese)
        {
            imgTitle.sprite = titleSumoEn;
        }
        else
        {
            imgTitle.sprite = titleSumoJa;
        }
		

		anim.enabled = false;

        if (levelSumo == 1 || levelSumo == 2)
        {
            iTween.MoveTo(body, iTween.Hash("y", -7.44f, "time", 0.75f, "easetype", "linear", "oncomplete", "completeMoveBody", "oncompletetarget", this.gameObject));
        }
        else if(levelSumo == 3)
        {
            iTween.MoveTo(body, iTween.Hash("y", -6.93f, "time", 0.75f, "easetype", "linear", "oncomplete", "completeMoveBody", "oncompletetarget", this.gameObject));
        }
        else if (levelSumo == 4)
        {
            iTween.MoveTo(body, iTween.Hash("y", -6.87f, "time", 0.75f, "easetype", "linear", "oncomplete", "completeMoveBody", "oncompletetarget", this.gameObject));
        }




        // Both start invisible, so the CrossFadeAlpha calls later fade them in from zero.
        imgTapToPlay.canvasRenderer.SetAlpha (0f);
		imgSetting.canvasRenderer.SetAlpha (0f);
	}

	void completeMoveBody()
	{
		// Only the title tween carries a callback, so completeScaleTitle runs when the title
		// finishes its 0.5 s bounce; the settings button pops in after 0.25 s with no callback of
		// its own.
		iTween.ScaleTo (imgTitle.gameObject, iTween.Hash ("x", 1, "y", 1, "time", 0.5f, "easetype", "easeOutBounce", "oncomplete", "completeScaleTitle", "oncompletetarget", this.gameObject));
		iTween.ScaleTo (btnSetting.gameObject, iTween.Hash ("x", 1, "y", 1, "time", 0.2f, "delay", 0.25f, "easetype", "linear"));
	}

	void completeScaleTitle()
	{
        checkLanguage();
        if (isJapanese)
        {
            imgTapToPlay.sprite = mainTapToPlaySpriteJa;
        }
        else
        {
            imgTapToPlay.sprite = mainTapToPlaySpriteEn;
        }
        imgTapToPlay.CrossFadeAlpha (1f, 0.5f, false);
		btnTapToPlay.gameObject.SetActive (true);

		loopScaleTapToPlay ();
	}
	bool canScale = true;
	/// <summary>
	/// Repeats itself: each tween's oncomplete calls this method again, and the scale flag
	/// alternates between a 0.1 s shrink to 0.75 after a 1.5 s pause and a 0.3 s return to full
	/// size. Setting canScale to false ends the loop once the running tween finishes; back() sets
	/// it to true and calls this again to restart it.
	/// </summary>
	void loopScaleTapToPlay()
	{
		if (canScale)
		{
			if (scale) {
				iTween.ScaleTo (imgTapToPlay.gameObject, iTween.Hash ("x", 0.75f, "y", 0.75f, "time", 0.1f, "delay", 1.5f, "easetype", "linear", "oncomplete", "loopScaleTapToPlay", "oncompletetarget", this.gameObject));
				scale = false;
			} else {
				iTween.ScaleTo (imgTapToPlay.gameObject, iTween.Hash ("x", 1, "y", 1, "time", 0.3f, "easetype", "linear", "oncomplete", "loopScaleTapToPlay", "oncompletetarget", this.gameObject));
				scale = true;
			}
		}
	}

	/// <summary>
	/// Opens settings. It freezes the animator, slides the body out to x 15, fades the title and
	/// the prompt, and shrinks the settings button, whose completion runs completeGoToSetting.
	/// currentScreen changes at once, so Escape already goes back during the transition.
	/// </summary>
	void goToSetting()
	{
		anim.enabled = false;

		iTween.MoveTo (body, iTween.Hash ("x", 15, "time", 0.3f, "easetype", "linear"));
		imgTapToPlay.CrossFadeAlpha (0f, 0.5f, false);
		imgTitle.CrossFadeAlpha (0f, 0.5f, false);

		iTween.ScaleTo (btnSetting.gameObject, iTween.Hash ("x", 0, "y", 0, "time", 0.2f, "delay", 0.25f, "easetype", "linear", "oncomplete", "completeGoToSetting", "oncompletetarget", this.gameObject));
		btnTapToPlay.gameObject.SetActive (false);

		currentScreen = 1;
	}

	void completeGoToSetting()
	{
		panelMain.gameObject.SetActive (false);

		// The rising delays make the four buttons pop in one after another.
		iTween.ScaleTo (btnBack.gameObject, iTween.Hash ("x", 1, "y", 1, "easetype", "linear", "time", 0.2f, "delay", 0.05f));
		iTween.ScaleTo (btnVote.gameObject, iTween.Hash ("x", 1, "y", 1, "easetype", "linear", "time", 0.2f, "delay", 0.15f));
		iTween.ScaleTo (btnSound.gameObject, iTween.Hash ("x", 1, "y", 1, "easetype", "linear", "time", 0.2f, "delay", 0.17f));
		iTween.ScaleTo (btnMail.gameObject, iTween.Hash ("x", 1, "y", 1, "easetype", "linear", "time", 0.2f, "delay", 0.25f));
        checkLanguage();
        if (isJapanese)
        {
            imgSetting.sprite = settingSpriteJa;
        }
        else
        {
            imgSetting.sprite = settingSpriteEn;
        }
        imgSetting.CrossFadeAlpha (1f, 0.5f, false);
	}

	/// <summary>
	/// Returns to the main screen from settings (1) or from the result panel (2); any other value
	/// only resets currentScreen. From settings the four buttons shrink and completeGoToMain
	/// continues the chain, while from the result panel the panels are swapped at once. Both paths
	/// end in compeleteMoveBody.
	/// </summary>
	void goToMain()
	{
		if (currentScreen == 1) {
			iTween.ScaleTo (btnBack.gameObject, iTween.Hash ("x", 0, "y", 0, "easetype", "linear", "time", 0.2f, "delay", 0.05f));
			iTween.ScaleTo (btnVote.gameObject, iTween.Hash ("x", 0, "y", 0, "easetype", "linear", "time", 0.2f, "delay", 0.15f));
			iTween.ScaleTo (btnSound.gameObject, iTween.Hash ("x", 0, "y", 0, "easetype", "linear", "time", 0.2f, "delay", 0.17f));
			iTween.ScaleTo (btnMail.gameObject, iTween.Hash ("x", 0, "y", 0, "easetype", "linear", "time", 0.2f, "delay", 0.25f, "oncomplete", "completeGoToMain", "oncompletetarget", this.gameObject));
			imgSetting.CrossFadeAlpha (0f, 0.5f, false);
		}
		else if(currentScreen == 2)
		{
			panelResult.gameObject.SetActive (false);
			imgSetting.CrossFadeAlpha (0f, 0f, false);
			
			panelMain.gameObject.SetActive (true);
			panelSetting.gameObject.SetActive (true);
			imgTapToPlay.CrossFadeAlpha (1f, 0.5f, false);

			iTween.ScaleTo (btnSetting.gameObject, iTween.Hash ("x", 1, "y", 1, "time", 0.2f, "delay", 0.25f, "easetype", "linear"));
			
			iTween.MoveTo (body, iTween.Hash ("x", 0, "time", 0.3f, "easetype", "linear"));
            // This tween exists to call compeleteMoveBody 0.75 s later, because the body move just
            // above has no callback of its own.
            iTween.RotateTo(tempTween, iTween.Hash("z", 1, "time", 0.75f, "easetype", "linear", "oncomplete", "compeleteMoveBody", "oncompletetarget", this.gameObject));
		}

		currentScreen = 0;
	}

	/// <summary>
	/// Second half of leaving settings: shows the main panel and slides the body back to x 0, and
	/// when it arrives compeleteMoveBody freezes its pose and shows the prompt again.
	/// </summary>
	void completeGoToMain()
	{
		panelMain.gameObject.SetActive (true);

		iTween.MoveTo (body, iTween.Hash ("x", 0, "time", 0.3f, "easetype", "linear", "oncomplete", "compeleteMoveBody", "oncompletetarget", this.gameObject));
		imgTapToPlay.CrossFadeAlpha (1f, 0.5f, false);
		imgTitle.CrossFadeAlpha (1f, 0.5f, false);

		iTween.ScaleTo (btnSetting.gameObject, iTween.Hash ("x", 1, "y", 1, "time", 0.2f, "delay", 0.25f, "easetype", "linear"));
	}

    /// <summary>
    /// Animator state that compeleteMoveBody holds; getDataLocal and onCompleteTween pick it per
    /// level.
    /// </summary>
    string state_left = "fall_left";

	/// <summary>
	/// Speed 0 together with normalized time 0 holds the first frame of state_left, so the body
	/// keeps a still pose instead of playing the state. It also shows btnTapToPlay again after
	/// goToSetting or play hid it.
	/// </summary>
	void compeleteMoveBody()
	{
		anim.enabled = true;
		anim.speed = 0;
        anim.Play(state_left, -1, 0f);

		btnTapToPlay.gameObject.SetActive (true);
	}

	void completeGoToPlay()
	{
		// Shrinks the go sign to nothing after 0.3 s over 0.5 s, then completeFadeGo switches
		// screens; no easetype is given, so iTween's default applies.
		iTween.ScaleTo (imgGo.gameObject, iTween.Hash ("x", 0, "y", 0, "time", 0.5f, "delay", 0.3f, "oncomplete", "completeFadeGo", "oncompletetarget", this.gameObject));
	}

	void playClickButton()
	{
		if(soundOn == 0)
		{
			audioSource.PlayOneShot (clickButton);
		}
	}

	void completeFadeGo()
	{
		// Ends the play() chain: the play screen replaces the main screen and
		// PlayController.Instance.restart() starts the round.
		playScreen.SetActive (true);
		mainScreen.SetActive (false);

		PlayController.Instance.restart ();
	}

	public void setting()
	{
		playClickButton ();

		// Stops the tap-to-play pulse, so the running tween's oncomplete ends the loop instead of
		// continuing it while settings are open.
		canScale = false;

		goToSetting ();
	}

	/// <summary>
	/// Button handler that starts a round. It sets the localized go sign, stops the pulse, hides
	/// the prompt and the settings button, and grows imgGo to full size; completeGoToPlay and
	/// completeFadeGo follow. currentScreen is left as it is.
	/// </summary>
	public void play()
	{
        checkLanguage();
        if (isJapanese)
        {
            imgGo.sprite = mainGoJa;
        }
        else
        {
            imgGo.sprite = mainGoEn;
        }
        canScale = false;

        btnTapToPlay.gameObject.SetActive (false);

		iTween.ScaleTo (btnSetting.gameObject, iTween.Hash ("x", 0, "y", 0, "time", 0.2f, "easetype", "linear"));
		imgTapToPlay.CrossFadeAlpha (0f, 0.5f, false);
		imgTitle.CrossFadeAlpha (0f, 0.5f, false);

		iTween.ScaleTo (imgGo.gameObject, iTween.Hash ("x", 1, "y", 1, "time", 0.3f, "delay", 0.3f, "easetype", "linear", "oncomplete", "completeGoToPlay", "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Shared by the back button and Escape. goToMain runs first, then the pulse restarts on a
	/// prompt that is fading back in.
	/// </summary>
	public void back()
	{
		playClickButton ();

		goToMain ();

		canScale = true;
		loopScaleTapToPlay ();
	}
		
	public void shareFacebook()
	{
		// Passes empty text and link strings plus the path of the image that the first
		// onCompleteTween call captures.
		SocialConnector.Share (string.Empty, string.Empty, Application.persistentDataPath + "/image.png");
	}

	/// <summary>
	/// Flips the flag and the icon and stores the new value. The click plays after the flip, so it
	/// is heard only when sound is turned on. The value is not flushed here; saveDataLocal's Save
	/// writes it.
	/// </summary>
	public void sound()
	{
		if(soundOn == 0)
		{
			soundOn = 1;
			btnSound.GetComponent<Image> ().sprite = spriteSoundOFF;
		}
		else
		{
			soundOn = 0;
			btnSound.GetComponent<Image> ().sprite = spriteSoundON;
		}

		PlayerPrefs.SetInt ("sound_on", soundOn);
		playClickButton ();
	}

	public void mail()
	{
		playClickButton ();
		Application.OpenURL ("mailto:support@obreza.example");
	}

	public void vote()
	{
		playClickButton ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.Obreza.MrSumo");
    }

    /// <summary>
    /// Opens the leaderboard UI only while signed in; otherwise the tap does nothing.
    /// </summary>
    public void leaderBoard()
    {
        if(PlayGameServices.isSignedIn() == true)
        {
            PlayGameServices.showLeaderboards();
        }
    }
    #region Callback functions

    /// <summary>
    /// These handlers have empty bodies and react to no event.
    /// </summary>
    private void GPGManager_authenticationSucceededEvent(string str)
    {
    }

    private void GPGManager_authenticationFailedEvent(string str)
    {
    }

    private void GPGManager_submitScoreFailedEvent(string T1, string T2)
    {
    }

    private void GPGManager_submitScoreSucceededEvent(string T1, Dictionary<string, object> T2)
    {
    }

    private void GPGManager_loadScoresSucceededEvent(List<GPGScore> T1)
    {
    }

    private void GPGManager_loadScoresFailedEvent(string T1, string T2)
    {
    }

    private void GPGManager_reloadDataForKeySucceededEvent(string str)
    {
    }
    #endregion

    /// <summary>
    /// Scroll callback: keeps tempTween1's y angle equal to the scroll position as a whole percent,
    /// so DragEnd's rotation tween starts from where the strip is. Example: a position of 0.427
    /// gives Floor(42.7) = 42.
    /// </summary>
    public void onScroll()
    {
        scrollPercent = Mathf.Floor(scrollRect.horizontalNormalizedPosition * 100);
        tempTween1.transform.rotation = Quaternion.Euler(tempTween1.transform.rotation.eulerAngles.x, scrollPercent, tempTween1.transform.rotation.eulerAngles.z);         
    }

    float scrollPercent;

    /// <summary>
    /// Snaps the strip to the nearest rank when a drag ends: above 80 goes to 100, 51 to 80 to 66,
    /// 16 to 50 to 33, anything lower to 0. Example: a position of 0.62 gives 62 and then 66, and
    /// the 0.3 s rotation to y 66 drives UpdateDrag, so the strip glides to 0.66, where showRequest
    /// puts rank 3.
    /// </summary>
    public void DragEnd()
    {
        scrollPercent = Mathf.Floor(scrollRect.horizontalNormalizedPosition * 100);
        if (scrollPercent > 80)
        {
            scrollPercent = 100;
        }
        else if (scrollPercent > 50)
        {
            scrollPercent = 66;
        }
        else if (scrollPercent > 15)
        {
            scrollPercent = 33;
        }
        else
        {
            scrollPercent = 0;
        }
        iTween.RotateTo(tempTween1, iTween.Hash("y", scrollPercent, "time", 0.3f, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "CompleteDrag", "onupdatetarget", this.gameObject, "onupdate", "UpdateDrag"));
    }


    /// <summary>
    /// After the snap scrollPercent is exactly 0, 33, 66 or 100, and the ranges below pick the
    /// matching rank: under 5 for rank 1, 31 to 34 for rank 2, 65 to 67 for rank 3, and anything
    /// else for rank 4. For a rank above levelSumo the request labels appear with that rank's
    /// thresholds from PlayController; rank 1 never shows them.
    /// </summary>
    void CompleteDrag()
    {
        if(scrollPercent < 5)
        {
            nameSumo1.enabled = true;
        }
        else if(scrollPercent > 30 && scrollPercent < 35)
        {
            nameSumo2.enabled = true;
            if(levelSumo < 2)
            {
                txtBestRequest.gameObject.SetActive(true);
                txtTotalRequest.gameObject.SetActive(true);
                txtBestPointRequest.gameObject.SetActive(true);
                txtTotalPointRequest.gameObject.SetActive(true);
                txtBestPointRequest.text = PlayController.Instance.level2.ToString();
                txtTotalPointRequest.text = PlayController.Instance.sumo_level2.ToString();
            }
        }
        else if (scrollPercent > 64 && scrollPercent < 68)
        {
            nameSumo3.enabled = true;
            if (levelSumo < 3)
            {
                txtBestRequest.gameObject.SetActive(true);
                txtTotalRequest.gameObject.SetActive(true);
                txtBestPointRequest.gameObject.SetActive(true);
                txtTotalPointRequest.gameObject.SetActive(true);
                txtBestPointRequest.text = PlayController.Instance.level3.ToString();
                txtTotalPointRequest.text = PlayController.Instance.sumo_level3.ToString();
            }
        }
        else
        {
            nameSumo4.enabled = true;
            if (levelSumo < 4)
            {
                txtBestRequest.gameObject.SetActive(true);
                txtTotalRequest.gameObject.SetActive(true);
                txtBestPointRequest.gameObject.SetActive(true);
                txtTotalPointRequest.gameObject.SetActive(true);
                txtBestPointRequest.text = PlayController.Instance.level4.ToString();
                txtTotalPointRequest.text = PlayController.Instance.sumo_level4.ToString();
            }
        }
    }

    void UpdateDrag()
    {
        // Dividing the angle by 100 maps it back to the 0 to 1 range. Example: 33 gives 0.33.
        // eulerAngles reports angles from 0 to 360, so percents from 0 to 100 come back unchanged.
        scrollRect.horizontalNormalizedPosition = tempTween1.transform.rotation.eulerAngles.y/ 100;
    }

    /// <summary>
    /// Hides every name and request label when a drag starts; CompleteDrag shows the ones for the
    /// rank the strip snaps to.
    /// </summary>
    public void BeginDrag()
    {
        txtBestRequest.gameObject.SetActive(false);
        txtTotalRequest.gameObject.SetActive(false);
        txtBestPointRequest.gameObject.SetActive(false);
        txtTotalPointRequest.gameObject.SetActive(false);

        nameSumo1.enabled = false;
        nameSumo2.enabled = false;
        nameSumo3.enabled = false;
        nameSumo4.enabled = false;
    }

    /// <summary>
    /// Unlocked rank from 1 to 4, loaded from "level_sumo" and written back by saveDataLocal.
    /// </summary>
    public int levelSumo = 1;
	bool isJapanese;

    public Text txtBest;
    public Text txtTotal;
    public Text txtBestRequest;
    public Text txtTotalRequest;
    public Text txtTotalPointRequest;
    public Text txtBestPointRequest;

    public Image imgNew;

    Font HonyaJi;
    Font Mocha;
    Sprite settingSpriteEn;
    Sprite settingSpriteJa;


    Sprite mainTapToPlaySpriteEn;
    Sprite mainTapToPlaySpriteJa;
    Sprite mainGoEn;
    Sprite mainGoJa;

    Sprite titleSumoEn;
    Sprite titleSumoJa;    

    public Text nameSumo1;
    public Text nameSumo2;
    public Text nameSumo3;
    public Text nameSumo4;

    /// <summary>
    /// Figures for ranks 2 to 4; showRequest enables either the normal image or the matching black
    /// one, never both.
    /// </summary>
    public Image sumo2;
    public Image sumo3;
    public Image sumo4;

    public Image blackSumo2;
    public Image blackSumo3;
    public Image blackSumo4;



}
