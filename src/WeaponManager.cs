/*
 * Runs the player's weapon state: six throwables in pokeballgo, a rocket launcher that earns and
 * spends ammo, a meteor effect, a fire-axe power-up, and a step-by-step touch tutorial. Points
 * arrive through addPointToFireAxe, which raises both the fire-axe and rocket tallies and then
 * refreshes the fire-axe button and the rocket ammo. switchWeapon toggles between the current
 * throwable and the launcher, and running out of rockets switches back after a delay. Tutorial
 * steps are shown by separate methods, several chained by timed Invoke calls that later steps
 * cancel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponManager : MonoBehaviour
{
    /// <summary>
    /// Rocket points needed for one batch of 6 rockets; see checkRocketLauncher.
    /// </summary>
    public int totalPointToRocket = 6;
    public GameObject             rocketLauncher;
    public GameObject             rocketLauncherUI;
    /// <summary>
    /// True while the launcher is the active weapon; next, startToFireAxeButton and
    /// throwBallFatality read it to route or block input.
    /// </summary>
    private bool                  isRocketLauncher;
    private AudioSource           switchWeaponAudio;
    public  AudioClip             switchWeaponAudioClip;
    public  GameObject             switchWeaponBTRocket;
    public  GameObject             switchWeaponBTAxe;
    public  GameObject             rocketCountGO;
    public  Text                   rocketCountText;
    /// <summary>
    /// Points collected toward the next rocket batch; reset to 0 when a batch is granted.
    /// </summary>
    public  int                    totalPointRocket;
    /// <summary>
    /// Rockets left; RocketLauncher reads it before each shot, and decreaseRockets lowers it.
    /// </summary>
    public  int                    currentRocketCounts;

    /// <summary>
    /// Used as PlayerPrefs keys in Start, where a stored int of 1 changes the starting setup.
    /// </summary>
    public string inappFireAxe = "com.jp.zombiexr.fireaxe";
    public string inapp600Rocket = "com.jp.zombiexr.rocket600";
    /// <summary>
    /// The throwables, indexed by currentWeapon; Start and toPitchSounds address indices 0 to 5
    /// directly, so the array needs at least six entries.
    /// </summary>
    public  GameObject[] pokeballgo;
    public  GameObject meteorPrefabs;
    public  GameObject meteorButton;
    public  GameObject meteorButtonText;
    public  GameObject toFireAxeButton;
    public  GameObject toFireAxeText;
    public  GameObject toFireAxeText2;
    /// <summary>
    /// Fire-axe points per use; also the divisor for the use count and for the fill amount.
    /// </summary>
    public int pointToFireAxe = 6;
    /// <summary>
    /// Fire-axe points; this can exceed pointToFireAxe, so several uses can be stored.
    /// </summary>
    public int totalPointFireAxe;
    public  Image fireAxeFilled;
    private AudioSource meteorButtonEnableSound;
    public AudioClip meteorButtonEnableClip;
    private AudioSource toFireAxeButtonEnableSound;
    public AudioClip toFireAxeButtonEnableClip;
    private AudioSource toFireAxeButtonSetSound;
    public AudioClip toFireAxeButtonSetClip;
    /// <summary>
    /// Index into pokeballgo of the throwable in use, cycled 0 to 5 by next.
    /// </summary>
    private int currentWeapon;

    /// <summary>
    /// Start shows tutorial step 0 only when this is true; uiManualStep2 and uiManualStep3 also run
    /// only when this or enableSuperWeaponHelp is set.
    /// </summary>
    public bool enableWeaponHelp = true;
    public  GameObject helpStep00ToFind;
    public  GameObject helpStep01ToPress;
    public  GameObject helpStep02ToHold;
    public  GameObject helpStep02ToMove;
    public  GameObject helpStep02ToMoveVector;
    private UILineRenderer helpStep02ToMoveVectorUILineRenderer;
    private Animator helpStep02ToMoveVectorAnimator;
    public  GameObject helpStep03ToRelease;
    public  GameObject helpStep04ToRotateLeft;
    public  GameObject helpStep04ToRotateRight;
    public  GameObject helpStep05FinalText;
    public  GameObject helpStep06FinalText;
    
    public  GameObject helpGO;
    private Vector3  helpStep02ToHoldPosition;
    
    public  bool enableSuperWeaponHelp;
    
    /// <summary>
    /// 0 until zombieFinded advances it to 1; uiManualNextWeapon puts it back to 0.
    /// </summary>
    public  int currentHelpStep;
    public  GameTracker gameTracker;
    /// <summary>
    /// Guards startMeteor and stopMeteor so that each runs its body only once per meteor run.
    /// </summary>
    private bool meteorStarted;
    /// <summary>
    /// Last whole number of fire-axe uses for which the ready sound played; the sound plays again
    /// only when the count rises above it.
    /// </summary>
    private float prevFireAxeCount;

	// Use this for initialization
	void Start ()
    {
        // One AudioSource is added per clip, so each sound can play and be re-pitched on its own.
        meteorButtonEnableSound = this.gameObject.AddComponent<AudioSource>();
        meteorButtonEnableSound.clip = meteorButtonEnableClip;
        toFireAxeButtonEnableSound = this.gameObject.AddComponent<AudioSource>();
        toFireAxeButtonEnableSound.clip = toFireAxeButtonEnableClip;
        toFireAxeButtonSetSound = this.gameObject.AddComponent<AudioSource>();
        toFireAxeButtonSetSound.clip = toFireAxeButtonSetClip;

        switchWeaponAudio = this.gameObject.AddComponent<AudioSource>();
        switchWeaponAudio.clip = switchWeaponAudioClip;

        // Only the first throwable is shown at start; currentWeapon is set to match before
        // switchToAxe reactivates and resets it.
        pokeballgo[0].SetActive(true);
        pokeballgo[1].SetActive(false);
        pokeballgo[2].SetActive(false);
        pokeballgo[3].SetActive(false);
        pokeballgo[4].SetActive(false);
        pokeballgo[5].SetActive(false);
        currentWeapon = 0;
        // switchToAxe also hides the launcher and its UI and leaves isRocketLauncher false.
        switchToAxe();
        meteorPrefabs.SetActive(false);
        disableMeteorButton();
        checkFireAxeButton();
        hideUIManual();
        helpStep05FinalText .SetActive(false);
        helpStep06FinalText .SetActive(false);
        helpStep02ToMoveVector.SetActive(false);
        // The components are looked up after the vector object is deactivated; GetComponent still
        // finds components on inactive objects.
        helpStep02ToMoveVectorUILineRenderer = helpStep02ToMoveVector.GetComponent<UILineRenderer>();
        helpStep02ToMoveVectorAnimator = helpStep02ToMoveVector.GetComponent<Animator>();
        if (enableWeaponHelp)
            uiManualNextWeapon();
		helpStep02ToHoldPosition = helpStep02ToHold.transform.localPosition;

        // Each of the 15 pairs among the six throwables is excluded from colliding with the other.
        Physics.IgnoreCollision(pokeballgo[0].GetComponent<Collider>(), pokeballgo[1].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[0].GetComponent<Collider>(), pokeballgo[2].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[0].GetComponent<Collider>(), pokeballgo[3].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[0].GetComponent<Collider>(), pokeballgo[4].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[0].GetComponent<Collider>(), pokeballgo[5].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[1].GetComponent<Collider>(), pokeballgo[2].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[1].GetComponent<Collider>(), pokeballgo[3].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[1].GetComponent<Collider>(), pokeballgo[4].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[1].GetComponent<Collider>(), pokeballgo[5].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[2].GetComponent<Collider>(), pokeballgo[3].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[2].GetComponent<Collider>(), pokeballgo[4].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[2].GetComponent<Collider>(), pokeballgo[5].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[3].GetComponent<Collider>(), pokeballgo[4].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[3].GetComponent<Collider>(), pokeballgo[5].GetComponent<Collider>());
        Physics.IgnoreCollision(pokeballgo[4].GetComponent<Collider>(), pokeballgo[5].GetComponent<Collider>());

        if (PlayerPrefs.GetInt(inappFireAxe, 0) == 1)
        {
            pointToFireAxe = 6;
        }

        // The rocket count and the rocket switch button start hidden and disabled until a batch is
        // granted.
        rocketCountGO.SetActive(false);
        Button switchButtonRocket = switchWeaponBTRocket.GetComponent<Button>();
        switchButtonRocket.interactable = false;
        // Developer mode, or a stored 1 under the inapp600Rocket key, gives 600 rockets and 600
        // rocket points. addPointToFireAxe then raises the points to 601, which reaches the
        // default threshold of 6, so checkRocketLauncher resets the points, adds 6 for 606
        // rockets, and enables the button before switchWeapon selects the launcher.
        if( gameTracker.iamDeveloper || PlayerPrefs.GetInt(inapp600Rocket, 0) == 1)
        {
            totalPointRocket = 600;
            currentRocketCounts = 600;
            
            addPointToFireAxe();
            switchWeapon();
        }
        else if (currentRocketCounts > 0)
        {
            // A positive inspector rocket count also selects the launcher; its count is shown only
            // if this point completes a batch.
            addPointToFireAxe();
            switchWeapon();
        }
	}
	
    /// <summary>
    /// Converts rocket points to ammo. Once totalPointRocket reaches totalPointToRocket, the tally
    /// resets to 0 and 6 rockets are added, so with the default of 6 the sixth point grants a
    /// batch.
    /// </summary>
    private void checkRocketLauncher()
    {
        if( totalPointRocket >= totalPointToRocket ) 
        {
            totalPointRocket = 0;
            currentRocketCounts += 6;
            rocketCountText.text = currentRocketCounts.ToString() + "x";
            rocketCountGO.SetActive(true);
            Button switchButton = switchWeaponBTRocket.GetComponent<Button>();
            switchButton.interactable = true;
        }
    }

    public void decreaseRockets()
    {
        // Called once per fired rocket by RocketLauncher.
        currentRocketCounts --;
        rocketCountText.text = currentRocketCounts.ToString() + "x";
        if( currentRocketCounts <= 0 )
        {
            // The switch back to the throwable waits one second; switchOnNoAmmo cancels any
            // further pending calls of itself.
            Invoke("switchOnNoAmmo", 1.0f);
        }
    }

    public void switchOnNoAmmo()
    {
        // Sets the count to 0 before hiding the rocket UI.
        currentRocketCounts = 0;
        rocketCountGO.SetActive(false);
        Button switchButton = switchWeaponBTRocket.GetComponent<Button>();
        switchButton.interactable = false;
        this.switchToAxe();
        this.CancelInvoke("switchOnNoAmmo");
    }

    /// <summary>
    /// Hides the current throwable and swaps which switch button is visible, so only the button
    /// leading back to the throwable shows.
    /// </summary>
    private void switchToRoketLauncher()
    {
        isRocketLauncher = true;
        rocketLauncher.SetActive(true);
        rocketLauncherUI.SetActive(true);
        pokeballgo[currentWeapon].SetActive(false);
        this.switchWeaponBTRocket.SetActive(false);
        this.switchWeaponBTAxe.SetActive(true);
    }

    private void switchToAxe()
    {
        isRocketLauncher = false;
        rocketLauncher.SetActive(false);
        rocketLauncherUI.SetActive(false);
        // Reactivates the throwable at currentWeapon; resetLastWeapon then resets it through its
        // Pokeball component.
        pokeballgo[currentWeapon].SetActive(true);
        this.switchWeaponBTRocket.SetActive(true);
        this.switchWeaponBTAxe.SetActive(false);
        this.resetLastWeapon();
    }

    public void switchWeapon()
    {
        switchWeaponAudio.Play();
        // helpGO is shown only while the throwable is the active weapon.
        if( isRocketLauncher )
        {
            switchToAxe();
            helpGO.SetActive(true);
        }
        else
        {
            switchToRoketLauncher();
            helpGO.SetActive(false);
        }
    }
	
	public void switchWeaponAudioPlay()
	{
        switchWeaponAudio.Play();
	}
	
	/// <summary>
	/// Matches each sound's pitch to Time.timeScale, so timeScale 0.5 halves the pitch; the same
	/// call goes to all six throwables and to both meteor scripts.
	/// </summary>
	public void toPitchSounds()
	{
		meteorButtonEnableSound.pitch = Time.timeScale;
		toFireAxeButtonEnableSound.pitch = Time.timeScale;
		toFireAxeButtonSetSound.pitch = Time.timeScale;
		pokeballgo[0].GetComponent<Pokeball>().toPitchSounds();
		pokeballgo[1].GetComponent<Pokeball>().toPitchSounds();
		pokeballgo[2].GetComponent<Pokeball>().toPitchSounds();
		pokeballgo[3].GetComponent<Pokeball>().toPitchSounds();
		pokeballgo[4].GetComponent<Pokeball>().toPitchSounds();
		pokeballgo[5].GetComponent<Pokeball>().toPitchSounds();
		pokeballgo[0].GetComponent<PlayLengthLoop>().toPitchSounds();
		pokeballgo[1].GetComponent<PlayLengthLoop>().toPitchSounds();
		pokeballgo[2].GetComponent<PlayLengthLoop>().toPitchSounds();
		pokeballgo[3].GetComponent<PlayLengthLoop>().toPitchSounds();
		pokeballgo[4].GetComponent<PlayLengthLoop>().toPitchSounds();
		pokeballgo[5].GetComponent<PlayLengthLoop>().toPitchSounds();
		meteorPrefabs.GetComponent<DigitalRuby.PyroParticles.FireBaseScript>().toPitchSounds();
		meteorPrefabs.GetComponent<DigitalRuby.PyroParticles.MeteorSwarmScript>().toPitchSounds();
	}

    public void next()
    {
        // Ignored while the launcher is active.
        if( isRocketLauncher ) return;

        currentWeapon ++;
        // Wraps from 5 back to 0, so six calls return to the starting throwable.
        if( currentWeapon > 5 )
        {
            currentWeapon=0;
        }
        pokeballgo[currentWeapon].SetActive(true);
        // With showHowToPlay on, the tutorial restarts at step 0 if either help flag is set;
        // otherwise all step prompts are hidden.
        if( gameTracker.showHowToPlay )
        {
            if( !enableWeaponHelp && !enableSuperWeaponHelp )
            {
                hideUIManual();
            }
            else if( enableWeaponHelp || enableSuperWeaponHelp )
            {
                uiManualNextWeapon();
            }
        }
    }

    /// <summary>
    /// Each getter returns one Euler component of the XR controller's camera rotation, in degrees
    /// from 0 to 360.
    /// </summary>
    public float getCameraRotationY()
    {
        return gameTracker.xRController.GetCameraRotation().eulerAngles.y;
    }
    public float getCameraRotationX()
    {
        return gameTracker.xRController.GetCameraRotation().eulerAngles.x;
    }
    public float getCameraRotationZ()
    {
        return gameTracker.xRController.GetCameraRotation().eulerAngles.z;
    }
    
    /// <summary>
    /// Cancels a pending step 1, hides the prompts, and shows text 5 for 10 seconds;
    /// hideHowToPlayFinalText then swaps it for text 6 for another 10 seconds.
    /// </summary>
    public void showHowToPlayFinalText()
    {
        this.CancelInvoke("uiManualStep1");
        hideUIManual();
        helpStep05FinalText.SetActive(true);
        Invoke("hideHowToPlayFinalText", 10.0f);
    }

    public void hideHowToPlayFinalText()
    {
        helpStep05FinalText.SetActive(false);
        // Cancelling its own pending calls keeps a second scheduled run from repeating the swap.
        this.CancelInvoke("hideHowToPlayFinalText");
        helpStep06FinalText.SetActive(true);
        Invoke("hideHowToPlayFinalText2", 10.0f);
    }

    public void hideHowToPlayFinalText2()
    {
        helpStep06FinalText.SetActive(false);
        this.CancelInvoke("hideHowToPlayFinalText2");
    }
    // help manual functions
    public void uiManualNextWeapon()
    {
        // Resets the tutorial to step 0: only the find prompt shows, and currentHelpStep 0 lets
        // zombieFinded start the sequence again.
        helpStep00ToFind.SetActive(true);
        helpStep01ToPress.SetActive(false);
        helpStep02ToHold.SetActive(false);
        helpStep02ToMove.SetActive(false);
        helpStep03ToRelease.SetActive(false);
        helpStep04ToRotateLeft.SetActive(false);
        helpStep04ToRotateRight.SetActive(false);
        currentHelpStep = 0;
    }

    public void uiManualStep1()
    {
        // Runs 2.5 seconds after zombieFinded; cancelling first stops a second pending call. It
        // shows the press prompt and, with super-weapon help, the rotate-left prompt.
        this.CancelInvoke("uiManualStep1");
        helpStep00ToFind.SetActive(false);
        helpStep01ToPress.SetActive(true);
        helpStep02ToHold.SetActive(false);
        helpStep02ToMove.SetActive(false);
        helpStep03ToRelease.SetActive(false);
        helpStep04ToRotateLeft.SetActive(false);
        helpStep04ToRotateRight.SetActive(false);
        if( enableSuperWeaponHelp)
        {
            helpStep04ToRotateLeft.SetActive(true);
        }
    }

    public void uiManualStep1SuperMovieBackToLeftHide()
    {
        // Hides the rotate-left prompt; uiManualStep1SuperMovieBackToRight shows the rotate-right
        // one only when super-weapon help is on.
        helpStep04ToRotateLeft.SetActive(false);
    }

    public void uiManualStep1SuperMovieBackToRight()
    {
        if( enableSuperWeaponHelp)
        {
            helpStep04ToRotateRight.SetActive(true);
        }
    }

    public void uiManualStep2()
    {
        // Steps 2 and 3 do nothing when both help flags are off.
        if( !enableWeaponHelp && !enableSuperWeaponHelp ) return;
        helpStep00ToFind.SetActive(false);
        helpStep01ToPress.SetActive(false);
        helpStep02ToHold.SetActive(true);
        helpStep02ToMove.SetActive(true);
        helpStep02ToMoveVector.SetActive(true);
        helpStep03ToRelease.SetActive(false);
        // Unfreezes the arrow so UILineRenderer follows the finger again, and stops its animation.
        helpStep02ToMoveVectorUILineRenderer.hold = false;
        helpStep02ToMoveVectorAnimator.SetBool("animate", false);
    }

    public void uiManualStep3()
    {
        if( !enableWeaponHelp && !enableSuperWeaponHelp ) return;
        helpStep00ToFind.SetActive(false);
        helpStep01ToPress.SetActive(false);
        helpStep02ToHold.SetActive(false);
        helpStep02ToMove.SetActive(false);
        helpStep03ToRelease.SetActive(true);
    }

    /// <summary>
    /// Hides the seven step prompts but leaves the move vector and the final texts; hideUIManual2
    /// also hides those and cancels a pending step 1.
    /// </summary>
    public void hideUIManual()
    {
        helpStep00ToFind.SetActive(false);
        helpStep01ToPress.SetActive(false);
        helpStep02ToHold.SetActive(false);
        helpStep02ToMove.SetActive(false);
        helpStep03ToRelease.SetActive(false);
        helpStep04ToRotateLeft.SetActive(false);
        helpStep04ToRotateRight.SetActive(false);
    }

    public void hideUIManual2()
    {
        hideUIManual();
        helpStep02ToMoveVector.SetActive(false);
        helpStep05FinalText.SetActive(false);
        helpStep06FinalText.SetActive(false);
        this.CancelInvoke("uiManualStep1");
    }

    public void arrowDelayShow()
    {
        // Freezes the arrow at its last drawn direction and plays its animation; one second later
        // hideVector unfreezes and hides it.
        helpStep02ToMoveVectorUILineRenderer.hold = true;
        helpStep02ToMoveVectorAnimator.SetBool("animate", true);
        Invoke("hideVector", 1.0f);
    }
    
    public void hideVector()
    {
        helpStep02ToMoveVectorUILineRenderer.hold = false;
        helpStep02ToMoveVector.SetActive(false);
        helpStep02ToMoveVectorAnimator.SetBool("animate", false);
        this.CancelInvoke("hideVector");
    }

    // trigger functions for UI animations
    public void zombieFinded()
    {
        // Only a call made at step 0 schedules step 1; later calls do nothing until
        // uiManualNextWeapon resets the step.
        if( currentHelpStep == 0 )
        {
            currentHelpStep = 1;
            Invoke("uiManualStep1", 2.5f);
        }
    }

    public void hide(int id)
    {
        // id must be a valid index into pokeballgo.
        pokeballgo[id].SetActive(false);
    }

    public void resetLastWeapon()
    {
        // Reset runs before NextWeapon on the current throwable's Pokeball.
        pokeballgo[currentWeapon].GetComponent<Pokeball>().Reset();
        pokeballgo[currentWeapon].GetComponent<Pokeball>().NextWeapon();
    }

    public void throwBallFatality()
    {
		// Routes a fatality throw to the launcher or to the current throwable.
		if( isRocketLauncher  )
        {
            rocketLauncher.GetComponent<RocketLauncher>().ThrowBallFatality();
        }
        else
        {
            pokeballgo[currentWeapon].GetComponent<Pokeball>().ThrowBallFatality();
        }
	}
	
    // Update is called once per frame
    void Update () {
	}

    public void enableMeteorButton()
    {
        // The enable sound plays only when the text was hidden, so repeated calls stay silent.
        if( !meteorButtonText.activeSelf )
        {
            meteorButtonEnableSound.Play();
        }
        // Disabling the Button component rather than the object keeps the button visible but not
        // clickable. It is sized 100x100 when usable and 25x25 when not.
        meteorButton.GetComponent<Button>().enabled = true;
        meteorButtonText.SetActive(true);
        RectTransform recTran = meteorButton.GetComponent<RectTransform>();
        recTran.sizeDelta = new Vector2(100, 100);
    }

    public void disableMeteorButton()
    {
        meteorButton.GetComponent<Button>().enabled = false;
        meteorButtonText.SetActive(false);
        RectTransform recTran = meteorButton.GetComponent<RectTransform>();
        recTran.sizeDelta = new Vector2(25, 25);
    }

    public void startMeteor()
    {
        // meteorStarted blocks a second start until stopMeteor runs. The object is activated
        // before ManualStart and ResetParams, then the button is disabled and a stop is scheduled
        // 15 seconds later.
        if( !meteorStarted)
        {
            meteorStarted = true;
            meteorPrefabs.SetActive(true);
            var script = meteorPrefabs.GetComponent<DigitalRuby.PyroParticles.FireBaseScript>();
            script.ManualStart();

            meteorPrefabs.GetComponent<DigitalRuby.PyroParticles.MeteorSwarmScript>().ResetParams();
            this.disableMeteorButton();
            Invoke("stopMeteor", 15.0f);
        }
    }

    public void stopMeteor()
    {
        if( meteorStarted)
        {
            meteorStarted = false;
            // Stops the effect before deactivating its object; a second call does nothing.
            meteorPrefabs.GetComponent<DigitalRuby.PyroParticles.FireBaseScript>().Stop();
            meteorPrefabs.SetActive(false);
        }
    }

    public void enableToFireAxeButton()
    {
        toFireAxeButton.GetComponent<Button>().enabled = true;
        toFireAxeText.SetActive(true);
        RectTransform recTran = toFireAxeButton.GetComponent<RectTransform>();
        recTran.sizeDelta = new Vector2(100, 100);
    }

    public void disableToFireAxeButton()
    {
        toFireAxeButton.GetComponent<Button>().enabled = false;
        toFireAxeText.SetActive(false);
        RectTransform recTran = toFireAxeButton.GetComponent<RectTransform>();
        recTran.sizeDelta = new Vector2(25, 25);
    }

    public void startToFireAxeButton()
    {
        // Spends one use: it subtracts pointToFireAxe and turns the current throwable into the
        // fire axe. Example: 14 points at cost 6 drop to 8, and prevFireAxeCount becomes 1, so the
        // ready sound plays again only at 12 points.
        if( isRocketLauncher ) return;
        toFireAxeButtonSetSound.Play();
        totalPointFireAxe -= pointToFireAxe;
        pokeballgo[currentWeapon].GetComponent<Pokeball>().toFireAxe();
        prevFireAxeCount = Mathf.Floor(totalPointFireAxe/pointToFireAxe);
        checkFireAxeButton();
    }

    public void addPointToFireAxe()
    {
        // Each point counts toward both the fire axe and the rocket batch; the fire-axe UI is
        // refreshed before rockets are checked.
        totalPointFireAxe ++;
        totalPointRocket ++;
        checkFireAxeButton();
        checkRocketLauncher();
    }

    private void checkFireAxeButton()
    {
        if( totalPointFireAxe >= pointToFireAxe )
        {
            // Integer division runs before Floor, so diff is the whole number of stored uses; 13/6
            // gives 2.
            float diff = Mathf.Floor(totalPointFireAxe/pointToFireAxe);
            // The ready sound plays only when the use count rises above the last one heard, such
            // as from 1 to 2, and not on every point.
            if( diff>0 && diff> prevFireAxeCount )
            {
                toFireAxeButtonEnableSound.Play();
                prevFireAxeCount = diff;
            }
            // Shows the count as, for example, 2x; below one use the text is emptied and the
            // second label is hidden.
            toFireAxeText.GetComponent<Text>().text = diff.ToString() + "x";
            toFireAxeText2.SetActive(true);
        }
        else
        {
            toFireAxeText.GetComponent<Text>().text = string.Empty;
            toFireAxeText2.SetActive(false);
        }

        updateSuperMobieFilledImage();
    }
    
    public void updateSuperMobieFilledImage()
    {
        // The float ratio of points to cost, so 3 of 6 gives 0.5; Image.fillAmount clamps values
        // above 1, and a ratio of 1 or more enables the button.
        float filledValue = (float)totalPointFireAxe / pointToFireAxe;
        fireAxeFilled.fillAmount = filledValue;
        if( filledValue >= 1.0f )
        {
            this.enableToFireAxeButton();
        }
        else
        {
            this.disableToFireAxeButton();
        }
    }

}
