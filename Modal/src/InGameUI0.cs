/*
 * Runs the in-game HUD, whose buttons are 3D objects. Start fits the orthographic camera and two
 * anchors to the screen aspect. Update turns clicks into actions by raycasting from mainCam and
 * switching on the name of the collider it hits. A press swaps a button to its pressed texture
 * and, for gameplay buttons, raises a flag that PlayerController reads and clears. A release
 * restores the textures and runs menu actions. Pausing sets GameController.TimeScale to 0, which
 * halts time and PlayerController's input. PlayerController calls GameEnd on death, which hides
 * the HUD and shows the scoreboard.
 */
using UnityEngine;

public class InGameUI0 : MonoBehaviour {
    public Camera mainCam;
    public string hitObjName;
    private int n;
    public int coins;
    public int kills;
    public int kunai;
    public int shuriken;
    public int score;
    public int InGameKills;
    public int finalCoinsToDispaly;
    public int finalKillsToDispaly;
    public int finalScoreToDispaly;
    public TextMesh coinsCountText;
    public TextMesh kunaiCountText;
    public TextMesh shurikenCountText;
    public TextMesh finalCoinsCountTxt;
    public TextMesh finalKillsCountTxt;
    public TextMesh finalScoreCountTxt;
	public TextMesh InGameKillsTxt;
    public GameObject ResumeMenu;
    public GameObject pauseBtn;
    public GameObject scoreBoardMenu;
    public GameObject InScoreBoardMenu;
    public GameObject kunaiBtn;
    public GameObject shurikenBtn;
    public GameObject swordBtn;
    public GameObject jumpBtn;
    public GameObject health;
    public GameObject inGameCoinsDisplay;
    public GameObject inGameKunaiDisplay;
    public GameObject inGameShurikenDisplay;
    public GameObject killForPunchScale;
	public GameObject inGameKillsTxtDisplay;
    public GameObject blood;
    public GameObject cameraForShake;
    public Renderer resumeBtnRender;
    public Renderer homeBtnRender;
    public Renderer retryBtnRender;
    public Renderer JumpBtnRender;
    public Renderer kunaiBtnRender;
    public Renderer shurikenBtnRender;
    public Renderer swordBtnRender;
    /// <summary>
    /// Each button texture array uses index 0 for the normal look and 1 for the pressed look; the
    /// kunai and shuriken arrays also need index 2, the locked look shown when the player has none.
    /// </summary>
    public Texture[] resumeBtnTexture;
    public Texture[] homeBtnTexture;
    public Texture[] retryBtnTexture;
    public Texture[] JumpBtnTexture;
    public Texture[] kunaiBtnTexture;
    public Texture[] shurikenBtnTexture;
    public Texture[] swordBtnTexture;
    public PlayerController playerControllerChild;
	public GameController gameControllerChild;
    private Ray rayObj;
    
    private RaycastHit hitObject;
    public bool isJump;
    public bool isKunaiAttack;
    public bool isShurikenAttack;
    public bool isSwordAttack;
    public Transform healthScaler;
    public Transform bloodPosition;
	public Transform lowerAnchor;
	public Transform upperAnchor;
    /// <summary>
    /// Raised with a null sender and null arguments three seconds after GameEnd, and only when
    /// something has subscribed.
    /// </summary>
    public static System.EventHandler showAD;
    private float healthCount;
    private float materialCutoff;
    /// <summary>
    /// Set in Start; PlayerController copies it in its own Start, so this Start has to run first or
    /// the player holds null.
    /// </summary>
    public static InGameUI0 staticInstance=null;
	public TextMesh	totalCoinsTxt;
    public static int high;
    public static Totalcoins Static;

    // Use this for initialization
	void Start () {
        playerControllerChild = GameObject.Find("Player").GetComponent<PlayerController>();
		gameControllerChild = GameObject.Find ("GameController").GetComponent<GameController> ();
        staticInstance=this; 
		// Aspect picks camera size and anchor spread: 4:3 (1.33) falls to the else branch with
		// size 6 and anchors moved 1 unit each way, while 16:9 (1.78) takes size 5.2 and 0.3
		// units. Translate adds to wherever the anchors were placed in the scene.
		if (Camera.main.aspect <= 1.25f) {      
          
			mainCam.orthographicSize = 6.5f;
			lowerAnchor.Translate(0,-1.5f,0);
			upperAnchor.Translate(0,1.5f,0);   

             
        }  
        else if (Camera.main.aspect >=1.5f)

       {
         
		mainCam.orthographicSize = 5.2f;
		lowerAnchor.Translate(0,-0.3f,0);
		upperAnchor.Translate(0,0.3f,0);
        
        }
        else
        {
        
        mainCam.orthographicSize = 6f;
		lowerAnchor.Translate(0,-1,0);
		upperAnchor.Translate(0,1,0);
        }
        
        Debug.Log("current screen aspect " +Camera.main.aspect);
       
     
	}
    void finalCaliculation(){
        // Shows the stored best in totalCoinsTxt, falling back to the current coins when no "high"
        // key exists, then tweens the shown score from 0 to coins over zero time; nothing happens
        // when totalCoinsTxt is unassigned.
        if(totalCoinsTxt!=null){
            totalCoinsTxt.text =  PlayerPrefs.GetInt("high",coins).ToString();
            iTween.ValueTo(gameObject,iTween.Hash(
                "delay",0f,
                "from",0,
                "to",coins,
                "time",0f,
                "onupdate","onUpdateCoinsCount",
                "onstarttarget",gameObject
                ));
        }
    }
    /// <summary>
    /// Receives the tween values; Update writes finalCoinsToDispaly into the Score text each frame.
    /// </summary>
    void onUpdateCoinsCount( int Coinsvalue){
        finalCoinsToDispaly = Coinsvalue;
    }
    /// <summary>
    /// PlayerController calls this once health reaches zero or below. finalCaliculation runs here
    /// and again as the scoreboard move's oncomplete.
    /// </summary>
    public void GameEnd()
    {
        finalCaliculation();
        DisableUiGameEnd();
        scoreBoardMenu.SetActive(true);
      
        iTween.MoveTo(InScoreBoardMenu,iTween.Hash(
          "islocal",true,
          "position",new Vector3(0,-0.5f,0),
          "delay", 0f,
          "time", 0f,
          "oncomplete", "finalCaliculation",
          "onstarttarget", this.gameObject));
        // Invoke counts scaled time, so with TimeScale at 1.5 the ad event fires after 2 real
        // seconds.
        Invoke("fireADD",3.0f);
    }
    void fireADD(){
        if (showAD != null) {
            showAD (null, null);
        }
    }
    void Update()
    {
        // Saves the best coin count whenever the current run beats it; GetInt returns 0 until the
        // key exists, so the first coin on a fresh install saves 1.
        if (coins > PlayerPrefs.GetInt("high"))//for highest score 
        {
            PlayerPrefs.SetInt("high", coins);
        }
        // Escape toggles pause until the game ends. Resuming always sets 1.5, whatever the speed was before.
        if (Input.GetKeyDown(KeyCode.Escape) && !scoreBoardMenu.activeSelf)
        {
			// Any TimeScale above zero counts as running. Unlike the pause button, this pause
			// leaves AudioListener.volume as it is.
			if (gameControllerChild.TimeScale > 0) 
			{
				gameControllerChild.TimeScale = 0f;
				ResumeMenu.SetActive (true);
				pauseBtn.SetActive (false);
				DisableUi();
			} 
			else
			{
				ResumeMenu.SetActive (false);
				pauseBtn.SetActive (true);
				EnableUi();
				gameControllerChild.TimeScale = 1.5f;
				AudioListener.volume=1;
			}
        }
        // This runs every frame before the click handling, so a pressed kunai or shuriken texture
        // set below is replaced by the normal or locked one on the next frame.
        LockWaponsTexture();
       
        
        coinsCountText.text = coins.ToString();
      

        // finalCoinsToDispaly changes only through onUpdateCoinsCount, so this shows 0 until the
        // game-end tween has run.
        finalCoinsCountTxt.text ="Score : "+ finalCoinsToDispaly.ToString();

        

        // On a press only the nearest collider under the pointer counts, and its GameObject name
        // must match a case label exactly.
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            rayObj = mainCam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(rayObj, out hitObject))
            {
                hitObjName = hitObject.collider.name;

                switch (hitObjName)
                {
                    // Pressed textures use index 1; OriginalTextures puts index 0 back on release.
                    case "ResumeBtn":
                        SoundController.Static.PlayClickSound();
                        resumeBtnRender.material.mainTexture = resumeBtnTexture[1];
                        break;
                    case "PauseBtn":
                        SoundController.Static.PlayClickSound();
                   
                        break;
                    case "HomeBtn":
                        SoundController.Static.PlayClickSound();
                        homeBtnRender.material.mainTexture = homeBtnTexture[1];
                        break;
                    case "RetryBtn":
                        SoundController.Static.PlayClickSound();
                        retryBtnRender.material.mainTexture = retryBtnTexture[1];
                        break;
                    case "JumpBtn":
                        JumpBtnRender.material.mainTexture = JumpBtnTexture[1];
                        isJump = true;
                        break;
                    // With no kunai the tap is ignored and no flag is raised; PlayerController
                    // clears the flag when it starts the throw.
                    case "kunaiBtn":
                        
                             if(playerControllerChild.numberOfKunai>0)
                             {

                                 kunaiBtnRender.material.mainTexture = kunaiBtnTexture[1];
                                 isKunaiAttack = true;
                             }
                        
                        
                        
                        break;
                    case "shurikenBtn":
                        if(playerControllerChild.numberOfShuriken>0)
                        {
                        shurikenBtnRender.material.mainTexture = shurikenBtnTexture[1];
                        isShurikenAttack = true;

                        }
                        break;
                    // The sword needs no ammo. PlayerController starts the attack only when the
                    // player is neither jumping nor already in attack1, and otherwise leaves the
                    // flag set, so the press takes effect once that state ends.
                    case "SwordBtn":
                        swordBtnRender.material.mainTexture = swordBtnTexture[1];
                        isSwordAttack = true;

                        break;
                   
                }


            }
            
        }
        // The release is raycast again, so menu actions run only if the pointer is over a button
        // when released; pressing one button and releasing on another runs the second button's
        // release case.
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            OriginalTextures();
            rayObj = mainCam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(rayObj, out hitObject))
            {
                hitObjName = hitObject.collider.name;

                switch (hitObjName)
                {
                    // Mirrors the Escape resume path, including the fixed 1.5 speed.
                    case "ResumeBtn":
                        ResumeMenu.SetActive (false);
						pauseBtn.SetActive (true);
						EnableUi ();
						gameControllerChild.TimeScale = 1.5f;
						AudioListener.volume=1;
                        break;
                    case "PauseBtn":
                        print("Pause Button Pressed");
						// Only pauses; a tap while already paused does nothing here, and the
						// resume button undoes it.
						if (gameControllerChild.TimeScale > 0) 
						{
							gameControllerChild.TimeScale = 0f;
							ResumeMenu.SetActive (true);
							pauseBtn.SetActive (false);
							DisableUi();
							// Pausing mutes all audio, and the resume, home and retry paths restore it.
							AudioListener.volume=0;
						} 
                        break;
                    // Volume and speed are reset before the scene load, because
                    // AudioListener.volume is global and would otherwise stay at 0 after a pause.
                    case "HomeBtn":
						AudioListener.volume=1;
						gameControllerChild.TimeScale = 1.5f;
 						Application.LoadLevelAsync ("menufree");
                        break;
                    case "RetryBtn":
						AudioListener.volume=1;
						gameControllerChild.TimeScale = 1.5f;
                        Application.LoadLevel("load");
                        break;
                    case "JumpBtn":

                        break;
                    case "kunaiBtn":

                        break;
                    case "shurikenBtn":

                        break;
                     // A sword tap sets the flag on both press and release, so the release can
                     // raise it again after PlayerController has cleared it.
                     case "SwordBtn":
                         isSwordAttack = true;

                        break;
                    
                }         


            }        
         
        }
        
    }
    /// <summary>
    /// Resets five buttons to their normal look; the kunai and shuriken buttons are left to
    /// LockWaponsTexture, which sets them every frame.
    /// </summary>
    void OriginalTextures()
    {
        resumeBtnRender.material.mainTexture = resumeBtnTexture[0];
        homeBtnRender.material.mainTexture = homeBtnTexture[0];
        retryBtnRender.material.mainTexture = retryBtnTexture[0];
        swordBtnRender.material.mainTexture = swordBtnTexture[0];
        JumpBtnRender.material.mainTexture = JumpBtnTexture[0];
       
      
    }
    /// <summary>
    /// Index 2 shows a weapon as locked when its count is zero or below, and index 0 shows it
    /// otherwise.
    /// </summary>
    void LockWaponsTexture()
    {
        if (playerControllerChild.numberOfShuriken <= 0)
      {

          shurikenBtnRender.material.mainTexture = shurikenBtnTexture[2];
      }
      else
      {
          shurikenBtnRender.material.mainTexture = shurikenBtnTexture[0];
      }
       if (playerControllerChild.numberOfKunai <= 0)
      {
          
          kunaiBtnRender.material.mainTexture = kunaiBtnTexture[2];
      }
      else
      {
          kunaiBtnRender.material.mainTexture = kunaiBtnTexture[0];
      }

    }
	/// <summary>
	/// Same as DisableUi plus the pause button and resume menu, so neither can be used once the
	/// scoreboard shows.
	/// </summary>
	void DisableUiGameEnd()
	{
       
		pauseBtn.SetActive (false);
		ResumeMenu.SetActive (false);
		kunaiBtn.SetActive (false);
		shurikenBtn.SetActive (false);
		swordBtn.SetActive (false);
		jumpBtn.SetActive (false);
		health.SetActive (false);
		inGameCoinsDisplay.SetActive (false);
		inGameKunaiDisplay.SetActive (false);
		inGameShurikenDisplay.SetActive (false);
		inGameKillsTxtDisplay.SetActive (false);
	}
	/// <summary>
	/// Hides the gameplay buttons and counters while paused; EnableUi reverses exactly this list.
	/// </summary>
	void DisableUi()
	{
		kunaiBtn.SetActive (false);
		shurikenBtn.SetActive (false);
		swordBtn.SetActive (false);
		jumpBtn.SetActive (false);
		health.SetActive (false);
		inGameCoinsDisplay.SetActive (false);
		inGameKunaiDisplay.SetActive (false);
		inGameShurikenDisplay.SetActive (false);
		inGameKillsTxtDisplay.SetActive (false);
	}
	void EnableUi()
	{
		kunaiBtn.SetActive (true);
		shurikenBtn.SetActive (true);
		swordBtn.SetActive (true);
		jumpBtn.SetActive (true);
		health.SetActive (true);
		inGameCoinsDisplay.SetActive (true);
		inGameKunaiDisplay.SetActive (true);
		inGameShurikenDisplay.SetActive (true);
		inGameKillsTxtDisplay.SetActive (true);
    }



}
