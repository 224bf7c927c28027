/*
 * Runs a single-player bowling game. addScores holds the frame, bonus and running-total logic, and
 * it counts knocked pins as 10 minus the pins still inside this object's trigger volume, which
 * OnTriggerEnter and OnTriggerExit track in activePins. The public pin methods only set
 * pinsMoveMode, and pinControl, called from Update every frame, applies that mode to the racks.
 * Later frames read the frame marks stored in the scoresText labels ("X", "/") to decide which
 * earlier frames earn bonus pins. Once finished is set, Update shows the end menu and stores the
 * high score in PlayerPrefs.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class SinglePlayerManager : MonoBehaviour
{
    public GameObject starEffect;
	public AudioClip hScoreclip;

	public GameObject menuObject;
    public GameObject effect1;

    public GameObject tutorialObject;
    public TextMeshProUGUI highSoreText;
    public TextMeshProUGUI highSoreText2;

    public GameObject scoresObject;

    public GameObject pinsObject;
    public int pinsMoveMode;
    public GameObject machine;
    public Vector3 ballOrigin;
    public List<GameObject> activePins;
    public GameObject ballPrefab;
    public GameObject strikeObject;
    public GameObject strikeEffect;

    public bool isAnimatingUI;
    GameObject newPins;
    public bool roundTwo;
    public int roundNumber;
    /// <summary>
    /// Slots 0 to 9 hold the ten frames; slot 10 holds the pins from the first bonus ball after a
    /// tenth-frame strike.
    /// </summary>
    private int[] scores;

    /// <summary>
    /// Pins knocked by the first ball of the current frame, used to split a frame total into its
    /// two balls.
    /// </summary>
    private int scoreFirst;
    /// <summary>
    /// Running total, shown in cumaltiveScoreT and compared with the stored high score when the
    /// game ends.
    /// </summary>
    private int cumaltiveScore;

    public Text cumaltiveScoreT;
    public Text[] scoresText;
    public Text[] scoresText2;
    public bool finished;
    bool hasHighScore;

    Image[] imgs;
    TextMeshProUGUI[] texts;

    bool tutorialClosed;
    bool strikeIsDisplaying;
    void Start()
    {

        // Cached once so Update can fade every tutorial image and label without searching the
        // hierarchy each frame.
        imgs = this.tutorialObject.GetComponentsInChildren<Image>();
        texts = this.tutorialObject.GetComponentsInChildren<TextMeshProUGUI>();

        pinsMoveMode = 0;
        scores = new int[11];
        activePins = new List<GameObject>();
        roundNumber = 0;
        roundTwo = false;

        strikeObject.SetActive(false);
        strikeEffect.SetActive(false);
        effect1.SetActive(false);


    }
    public void TutorialClose()
    {
        
    }

    bool hasDisplayedScore = false;
    bool hasPlayedVictorySound = false;
    bool banners = false;
    void Update()
    {
		// While a banner coroutine runs, the banner grows toward full size; afterwards it shrinks
		// and is deactivated once its scale compares equal to zero, which Unity's Vector3 equality
		// checks approximately.
		if(strikeIsDisplaying)
        strikeObject.transform.localScale = Vector3.Lerp(strikeObject.transform.localScale, Vector3.one,2*Time.deltaTime);
		else
        {
			strikeObject.transform.localScale = Vector3.Lerp(strikeObject.transform.localScale, Vector3.zero,8*Time.deltaTime);
			if(strikeObject.transform.localScale== Vector3.zero)
				strikeObject.SetActive(false);
        }
        this.pinControl();
        // Only the first click requests the ad banner, because the banners flag is never cleared.
        if(Input.GetMouseButtonDown(0))
        {
            tutorialClosed = true;
            if (!banners)
            {
                RequestBanner();
                banners = true;
            }
        }
        if(tutorialClosed)
        {
            if (tutorialObject)
            {
                foreach (Image img in imgs)
                {
                    // Alpha drops 0.03 per rendered frame, so the tutorial is fully transparent
                    // after about 34 frames, just over half a second at 60 fps.
                    img.color = new Color(img.color.r, img.color.g, img.color.b, img.color.a - 0.03f);
                }
                foreach (TextMeshProUGUI text in texts)
                {
                    text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - 0.03f);
                }
              
            }
            // This runs every frame while tutorialClosed is set, so a new two-second wait starts
            // each frame; the first wait to end deactivates the tutorial.
            StartCoroutine("disableTutorial");
           
        }
        if(finished)
        {
            scoresObject.GetComponent<Animator>().SetTrigger("move");
            scoresObject.GetComponent<Animator>().SetBool("finished",true);
            starEffect.SetActive(true);
			// A stored value of 0 counts as no high score yet, so the first finished game always
			// records its total. Later games replace the stored value when their total is equal or
			// higher.
			if(PlayerPrefs.GetInt("highScore") == 0)
			{
				PlayerPrefs.SetInt("highScore", cumaltiveScore);
				hasHighScore = true;
                highSoreText2.text = "HIGH SCORE";
			}
			else if(cumaltiveScore >= PlayerPrefs.GetInt("highScore"))
			{
				PlayerPrefs.SetInt("highScore", cumaltiveScore);
				hasHighScore = true;
                highSoreText2.text = "HIGH SCORE";
			}
            if (!hasHighScore)
            {
                highSoreText2.text = "TRY AGAIN";
            }
            menuObject.SetActive(true);
            // This runs each frame while finished is set, so the menu grows from zero scale toward
            // full size at 4 times the frame time per frame.
            menuObject.GetComponent<RectTransform>().localScale = Vector3.Lerp(menuObject.GetComponent<RectTransform>().localScale, Vector3.one, 4 * Time.deltaTime);
            if (hasHighScore)
            {
				// The flag limits the clip to one play per game; Restart clears it.
				if(!hasPlayedVictorySound)
				{
					GetComponent<AudioSource>().PlayOneShot(hScoreclip);
					hasPlayedVictorySound = true;
				}

				effect1.SetActive(true);
            }
        }
        else
        {
            // Holding the menu at zero scale during play makes it grow in from nothing when the
            // game ends.
            menuObject.GetComponent<RectTransform>().localScale =  Vector3.zero;
            menuObject.SetActive(false);
        }
        highSoreText.text =  PlayerPrefs.GetInt("highScore").ToString();
    }

    /// <summary>
    /// Clears every frame mark, label and total so addScores starts again at frame 0 with no bonus
    /// carried over, then racks new pins.
    /// </summary>
    public void Restart()
    {

        starEffect.SetActive(false);
        hasPlayedVictorySound = false;
        scoresObject.GetComponent<Animator>().SetBool("finished", false);

        roundNumber = 0;
        roundTwo = false;

        foreach (Text t in scoresText)
        {
            t.text = string.Empty;
        }

        foreach (Text t in scoresText2)
        {
            t.text = string.Empty;
        }



        scores = new int[11];
        cumaltiveScore = 0;
        cumaltiveScoreT.text = string.Empty;
        hasHighScore = false;
        effect1.SetActive(false);
        finished = false;
        //makeNewPins
        makeNewPins();
        //Animation trigger
        this.GetComponent<Animator>().SetTrigger("newRound");
    }

    public void movePinsUp()
    {
        pinsMoveMode = 1;
    }
    /// <summary>
    /// Releasing the rack also spawns the next ball at ballOrigin, except after the game has ended.
    /// </summary>
    public void staticPins()
    {
        if(!finished)
        createBall();
        pinsMoveMode = 2;
    }
    /// <summary>
    /// Pins still in the trigger get physics back so they fall away, and the list is emptied. A new
    /// rack is then spawned at height 14 for mode 3 to lower. Clearing roundTwo makes the next
    /// addScores call count as a first ball.
    /// </summary>
    public void makeNewPins()
    {

        foreach (GameObject g in activePins)
        {
            g.GetComponent<Rigidbody>().isKinematic = false;
            g.GetComponent<Rigidbody>().useGravity = true;
        }
        activePins.Clear();
        newPins = Instantiate(pinsObject, new Vector3(0, 14f, 117.55f), Quaternion.identity);


        pinsMoveMode = 3;
        roundTwo = false;
    }
    public void handOverPins()
    {
        pinsMoveMode = 4;
    }
    /// <summary>
    /// Mode 1 lifts standing pins with the machine by parenting and freezing them. Mode 2 unparents
    /// them and restores physics. Mode 3 lowers a new rack, and mode 4 parents it to the machine.
    /// Mode 0, set in Start, does nothing.
    /// </summary>
    public void pinControl()
    {
        switch (pinsMoveMode)
        {
            case 1:
                if (activePins.Count > 0)
                    foreach (GameObject thisPin in activePins)
                    {
                        thisPin.transform.SetParent(machine.transform);
                        thisPin.GetComponent<Rigidbody>().isKinematic = true;
                        thisPin.GetComponent<Rigidbody>().useGravity = false;
                    }
                break;
            case 2:
                if (activePins.Count > 0)
                    foreach (GameObject thisPin in activePins)
                    {
                        if (thisPin)
                        {
                            thisPin.transform.SetParent(null);
                            if (thisPin.GetComponent<Rigidbody>())
                            {
                                thisPin.GetComponent<Rigidbody>().isKinematic = false;
                                thisPin.GetComponent<Rigidbody>().useGravity = true;

                            }
                        }
                    }
                break;
            case 3:
                if (newPins)
                    newPins.transform.position = Vector3.Lerp(newPins.transform.position, new Vector3(newPins.transform.position.x, 10, newPins.transform.position.z), .1f);
                if (activePins.Count > 0)
                    foreach (GameObject thisPin in activePins)
                    {
                        thisPin.GetComponent<Rigidbody>().isKinematic = true;
                        thisPin.GetComponent<Rigidbody>().useGravity = false;
                    }
                break;
            case 4:
                if (newPins)
                {
                    newPins.transform.parent = machine.transform;
                }
                break;
        }
    }
    public void createBall()
    {
        Instantiate(ballPrefab, ballOrigin, Quaternion.identity);
    }
    /// <summary>
    /// Only objects tagged pin are counted, so activePins.Count is the number of pins still
    /// standing in the pin area.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "pin")
        {
            activePins.Add(other.gameObject);
        }

    }
    void OnTriggerExit(Collider other)
    {


        // Any leaving object is removed; List.Remove returns false and changes nothing for objects
        // that were never added.
        activePins.Remove(other.gameObject);

    }
    /// <summary>
    /// Scores one ball; ballControl calls it two seconds after its ball first touches a pin or a
    /// gutter. Frames 0 to 9 split on roundTwo into first and second balls. roundNumber 10 and 11
    /// handle bonus balls after a tenth-frame strike or spare.
    /// </summary>
    public void addScores()
    {
        if (roundNumber < 10)
        {
            if (roundTwo)
            {
                if (roundNumber < 9)
                    scoresObject.GetComponent<Animator>().SetTrigger("move");

                // The rack is not replaced between the two balls, so this is the frame total and
                // the running total adds only the difference. Example: 6 down on the first ball
                // and 3 standing now gives 7, which adds 1.
                scores[roundNumber] = 10 - activePins.Count;
                cumaltiveScore += (scores[roundNumber]) - scoreFirst;
                if (scores[roundNumber] == 10)
                {
                    scoresText[roundNumber].text = "/";

                    // A strike in the previous frame also earns this ball. Its label shows the
                    // whole frame total, and the running total gets the second ball's pins again
                    // as bonus.
                    if (roundNumber != 0 && scoresText[roundNumber - 1].text.Contains("X"))
                    {
                        scoresText2[roundNumber - 1].text = scores[roundNumber].ToString();
                        scores[roundNumber - 1] += scores[roundNumber];
                        cumaltiveScore += (scores[roundNumber]) - scoreFirst;
                    }

                }
                else
                {
                    scoresText[roundNumber].text = Mathf.Clamp(scores[roundNumber], 0, 10).ToString();
                    if (roundNumber != 0 && scoresText[roundNumber - 1].text.Contains("X"))
                    {
                        scoresText2[roundNumber - 1].text = scores[roundNumber].ToString();
                        scores[roundNumber - 1] += scores[roundNumber];
                        cumaltiveScore += (scores[roundNumber]) - scoreFirst;
                    }
                }
                // After the tenth frame, a strike or spare there keeps the game open for bonus
                // balls instead of finishing it.
                roundNumber++;
                if (roundNumber == 10)
                {
                    //Calculate Bonus Balls Strike/Spare
                    if (scoresText[9].text.Contains("X") || scoresText[9].text.Contains("/"))
                    {
                        finished = false;
                        makeNewPins();
                        this.GetComponent<Animator>().SetTrigger("newRound");
						StartCoroutine("Strike","BONUS BALLS");
                    }
                    else
                    {
                        finished = true;
                    }
                }
                else
                {
                    makeNewPins();
                    this.GetComponent<Animator>().SetTrigger("newRound");
                }
            }
            else
            {
                // First ball of a frame, counted on a fresh rack.
                scores[roundNumber] = 10 - activePins.Count;
                scoreFirst = scores[roundNumber];

                ///StrikeCheck
                if (scores[roundNumber] == 10)
                {
                    scoresObject.GetComponent<Animator>().SetTrigger("move");
                    scoresText[roundNumber].text = "X";
                    cumaltiveScore += scores[roundNumber];
                    // Earlier frames earn this strike's 10 pins as bonus: a spare in the previous
                    // frame, a strike in the previous frame, and also a strike two frames back.
                    if (roundNumber != 0)
                    {
                        if (scoresText[roundNumber - 1].text.Contains("/"))
                        {
							StartCoroutine("Strike","STRIKE");
                            
                            scoresText2[roundNumber - 1].text = scoreFirst.ToString();
                            scores[roundNumber - 1] += scoreFirst;
                            cumaltiveScore += scoreFirst;
                        }
                        else if (scoresText[roundNumber - 1].text.Contains("X"))
                        {
							StartCoroutine("Strike","DOUBLE STRIKE");
                            
                            scoresText2[roundNumber - 1].text = scores[roundNumber].ToString();
                            scores[roundNumber - 1] += scores[roundNumber];
                            cumaltiveScore += scores[roundNumber];
                            //third strike
                            if (roundNumber != 1 && scoresText[roundNumber - 2].text.Contains("X"))
                            {
								StartCoroutine("Strike","TRIPLE STRIKE");
                                
                                // scores[roundNumber] is 10 here, so num equals scores[roundNumber
                                // - 1], which was already raised by 10 above. A previous strike
                                // worth 10 therefore shows the frame two back as 20.
                                int num = (10 - scores[roundNumber]) + scores[roundNumber - 1];
                                scoresText2[roundNumber - 2].text = num.ToString();
                                scores[roundNumber - 2] += scores[roundNumber];
                                cumaltiveScore += scores[roundNumber];
                            }
                        }
                        else
                        {
							StartCoroutine("Strike","STRIKE");


						}

                    }
					if(roundNumber == 0)
						StartCoroutine("Strike","STRIKE");

                    // A strike ends the frame at once: a new rack comes down and roundTwo stays
                    // false, so the next call is again a first ball.
                    makeNewPins();
                    this.GetComponent<Animator>().SetTrigger("newRound");

                    roundNumber++;
                    /// Calculate Bonus Spare or Strike
                    
                    if (roundNumber == 10)
                    {
                        
							if (scoresText[9].text.Contains("X") || scoresText[9].text.Contains("/"))
							{
							StartCoroutine("Strike","BONUS BALLS");
							finished = false;

                        }
							else
							{
								finished = true;

							}
                    }
                }
                else
                {

                    if (roundNumber != 0)
                    {
                        // A previous strike gets this first ball as its first bonus. If the frame
                        // before that was also a strike, this ball is its second bonus, added to
                        // the value read back from its label.
                        if (scoresText[roundNumber - 1].text.Contains("X"))
                        {
                            scoresText2[roundNumber - 1].text = scores[roundNumber].ToString();
                            scores[roundNumber - 1] += scores[roundNumber];
                            cumaltiveScore += scores[roundNumber];
                            if (roundNumber > 1)
                            {
                                if (scoresText[roundNumber - 2].text.Contains("X"))
                                {
                                
                                    // That label was written when the following frame's strike was
                                    // scored, so it holds a number; int.Parse throws on any other
                                    // text.
                                    int num = int.Parse(scoresText2[roundNumber - 2].text);
                                    num += scores[roundNumber];
                                    scoresText2[roundNumber - 2].text = num.ToString();
                                    scores[roundNumber - 2] += scores[roundNumber];
                                    cumaltiveScore += scores[roundNumber];
                                }
                            }
                        }
                        if (scoresText[roundNumber - 1].text.Contains("/"))
                        {
                            scoresText2[roundNumber - 1].text = scoreFirst.ToString();
                            scores[roundNumber - 1] += scoreFirst;
                            cumaltiveScore += scoreFirst;
                        }
                    }
                    // The first ball's pins enter the running total now; the second ball later
                    // adds only its difference.
                    cumaltiveScore += scoreFirst;
                    scoresText[roundNumber].text = Mathf.Clamp(scores[roundNumber], 0, 10).ToString();
                    // No new rack is made here, so the pins left standing stay for the second
                    // ball.
                    this.GetComponent<Animator>().SetTrigger("clean");
                    roundTwo = true;
                }
                // Each pass writes the same total, once per slot of scores.
                foreach (int q in scores)
                {
                    cumaltiveScoreT.text = cumaltiveScore.ToString();
                }
            }
            foreach (int q in scores)
            {
                cumaltiveScoreT.text = cumaltiveScore.ToString();
            }
        }
        else
        {
            // Bonus balls are counted the same way, from the pins still standing.
            int num = 10 - activePins.Count;
           

            if (roundNumber == 10)
            {
				if(!roundTwo)
				{
                // After a tenth-frame spare, a single bonus ball ends the game.
                if (scoresText[9].text == "/")
                {
                    scoresText2[9].text = num.ToString();
                    cumaltiveScore += num;
                    finished = true;
                }
                else if (scoresText[9].text == "X")
                {
                    // A ninth-frame strike too: its bonus is finished by this ball, as before the
                    // tenth frame.
                    if (scoresText[8].text.Contains("X"))
                    {
                        scoresText2[8].text = (int.Parse(scoresText2[8].text) + num).ToString();
                        scores[8] += num;
                        cumaltiveScore += num;
                    }
                    // After a tenth-frame strike, a non-strike bonus ball leaves pins for a second
                    // bonus ball on the same rack; it is kept in slot 10 too.
                    if (num != 10)
                    {
                        // Example: 7 down on the first bonus ball stores 7 here. If the second
                        // ball then leaves 1 standing, 9 are down and only 2 are added.
                        scores[roundNumber] = num;
                        cumaltiveScore += num;
                        roundTwo = true;
                        scoresText2[9].text = num.ToString();
                        this.GetComponent<Animator>().SetTrigger("clean");

                    }
                    else
                    {
                        // A strike on the first bonus ball gets a new rack and moves to
                        // roundNumber 11 for the last ball.
                        scoresObject.GetComponent<Animator>().SetTrigger("move");
                        makeNewPins();
                        this.GetComponent<Animator>().SetTrigger("newRound");
                        scoresText2[9].text = num.ToString();
                            scores[roundNumber] = num;
                            cumaltiveScore += num;
                            
                            roundNumber++;
                    }
                }
                else
                {
                    finished = true;
                }
				}
				else
				{
                            // Adds only the second bonus ball's pins: the rack total minus the
                            // first bonus ball's count in slot 10.
                            cumaltiveScore += num - scores[10];
                            scoresText2[9].text = num.ToString();
                            finished = true;
						
				}

            }

            else if (roundNumber == 11)
            {
                // Two bonus strikes show 20. Otherwise the label is the first bonus strike's 10
                // plus this ball, so 7 down shows 17.
                if (num == 10)
                {
                        cumaltiveScore += num;
                        scoresText2[9].text = 20.ToString();
                        finished = true;
                }
                else
                {
                        cumaltiveScore += num ;
                        scoresText2[9].text = (scores[10] + num).ToString();
                        finished = true;
                }
            }

        }


        // Writes the same total once per slot of scores.
        foreach (int q in scores)
        {
            cumaltiveScoreT.text = cumaltiveScore.ToString();
        }
    }

    IEnumerator disableTutorial()
    {
        yield return new WaitForSeconds(2f);
        tutorialObject.SetActive(false);
    }

    /// <summary>
    /// Shows the given text with its sound and effect. After three seconds it clears
    /// strikeIsDisplaying so Update shrinks and hides the banner.
    /// </summary>
    IEnumerator Strike(string text)
    {
		strikeObject.SetActive(true);
        strikeEffect.SetActive(true);
        strikeIsDisplaying = true;
        strikeObject.GetComponent<AudioSource>().Play();
		strikeObject.GetComponent<TextMeshProUGUI>().text = text;
        yield return new WaitForSeconds(3f);
        strikeEffect.SetActive(false);
        strikeIsDisplaying = false;


    }
    /// <summary>
    /// Racks new pins after the given number of seconds.
    /// </summary>
    IEnumerator waitToMakePins(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        makeNewPins();
    }
    /// <summary>
    /// Loads a bottom-of-screen banner with an empty Google Mobile Ads request; the view is kept
    /// only in a local variable.
    /// </summary>
    private void RequestBanner()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";

        // Create a banner at the bottom of the screen.
        BannerView bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }
}
