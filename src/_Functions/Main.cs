/*
 * Runs one mission of a scrolling shooter as a single Unity behaviour. Start loads textures,
 * sounds and prefabs, sizes every object pool and builds the scrolling building grid for the
 * chosen theme and difficulty. Update then advances all game state each frame from a DateTime tick
 * delta: it reads input, moves the player, bullets, enemies and pickups, files them into spatial
 * hash buckets rebuilt every frame, resolves collisions, and pays out score, money, loot and
 * grades. OnGUI draws from that shared state: enemy health bars, score, hearts, warning and stage
 * messages, the pause menu, and the end panel that banks earnings and loads another scene.
 * Bullets, ships and pickups are kept in pools that hand out dead or freed slots before growing.
 */
using UnityEngine;

public class Main : MonoBehaviour
{	
	/// <summary>
	/// Cap on pooled enemy ships and on graphics objects per enemy type. allocateEnemyShip and
	/// allocateEnemyShipGFX compare against MAX_ENEMY_SHIPS-1, so each stops growing at 99 slots.
	/// </summary>
	private int MAX_ENEMY_SHIPS=100;
	private const int MAX_BULLET_POWER_UPS=100;
	private const int MAX_HEALTH_POWER_UPS=100;
	private const int MAX_COIN_POWER_UPS=100;
	private const int MAX_SMALL_COIN_POWER_UPS=100;
	private const int MAX_BOMB_POWER_UPS=100;
	private const int MAX_LOOT_POWER_UPS=100;
	private const int MAX_RISING_READOUTS=100;
	/// <summary>
	/// Number of explosion sound players created in Start. playExplosionSFX takes them in turn, so
	/// up to four explosion sounds can play at once before one is restarted.
	/// </summary>
	private const int MAX_EXPLOSION_CHANNELS=4;
	
	private GameObject playerShipGFX;
	/// <summary>
	/// Ship pool. Slots 0 to totalEnemyShips-1 exist, and allocateEnemyShip hands out a slot whose
	/// alive flag is false before it grows the pool.
	/// </summary>
	private EnemyShip[] enemyShips;
	/// <summary>
	/// Graphics pool indexed by enemy type, then slot. enemyShipGFXCounts holds how many objects
	/// exist for each type, and an object counts as free when it is inactive.
	/// </summary>
	private GameObject[,] enemyShipGFX;
	private int[] enemyShipGFXCounts;
	private int totalEnemyShips;
	
	/// <summary>
	/// Player bullet pool. Slots below totalPlayerBullets exist, and a slot is pushed onto
	/// freePlayerBulletIndices when its bullet's health drops to zero, so it is reused before a new
	/// one is created.
	/// </summary>
	private Bullet[] playerBullets;
	private GameObject[] playerBulletGFX;
	private int totalPlayerBullets;
	
	/// <summary>
	/// Enemy bullet pool. Each slot owns both a small and a large graphic. enemyBulletGFX holds
	/// whichever of the two allocateEnemyBulletIndex chose for the current use, and that one is
	/// moved, rotated and hidden each frame.
	/// </summary>
	private Bullet[] enemyBullets;
	private GameObject[] enemyBulletGFX;
	private GameObject[] enemySmallBulletGFX;
	private GameObject[] enemyLargeBulletGFX;
	private int totalEnemyBullets;
	
	private int MAX_ENEMY_TYPES=20;
	public int MAX_PLAYER_BULLETS=200;
	private int MAX_ENEMY_BULLETS=600;
	
	/// <summary>
	/// World offset added to every building's position in Update. With the default sizes it places
	/// the three columns at about x -8.5, -2 and 4.5, before display offsets.
	/// </summary>
	private float buildingGridMasterX=-9;
	private float buildingGridMasterY=17;
	/// <summary>
	/// Scroll speed in world units per DateTime tick. One second is 10,000,000 ticks, so this is 10
	/// units per second, and one 6.5-unit grid row scrolls past every 0.65 seconds.
	/// </summary>
	private float buildingGridYSpeed=0.000001f;
	private int MAX_BUILDINGS=18;
	private float BUILDING_BLOCK_SIZE=6;
	private float BUILDING_ROAD_WIDTH=0.5f;
	private int MIN_BUILDING_WIDTH=2;
	private int MAX_BUILDING_WIDTH=2;
	private int MIN_BUILDING_DEPTH=2;
	private int MAX_BUILDING_DEPTH=2;
	private float MIN_BUILDING_HEIGHT=1;
	private float MAX_BUILDING_HEIGHT=2;
	private int BUILDING_GRID_WIDTH=3;
	private int BUILDING_GRID_HEIGHT=6;
	private Building[] buildings;
	private bool[] buildingsAlive;
	private int[,] buildingGridIndices;
	private float buildingGridYOffset;
	private bool[,] buildingGrid;
	
	/// <summary>
	/// Direction and fire flags, cleared in Start and rewritten from axes and buttons in every
	/// unpaused Update. They are static so other classes can read them without a reference to this
	/// object.
	/// </summary>
	public static bool upPressed;
	public static bool downPressed;
	public static bool leftPressed;
	public static bool rightPressed;
	public static bool firePressed;
	
	private BaseShip[,] hashBuckets;
	private int[] hashBucketTotals;
	/// <summary>
	/// Spatial hash buckets. The first index is a bucket number below BaseShip.MAX_HASH_BUCKETS and
	/// the second is a slot; the matching totals array counts the used slots. The enemy ship, enemy
	/// bullet and player bullet buckets are emptied at the top of each unpaused Update and refilled
	/// with every live object, one entry per corner hash.
	/// </summary>
	private EnemyShip[,] enemyShipHashBuckets;
	private int[] enemyShipHashBucketTotals;
	
	private Bullet[,] enemyBulletHashBuckets;
	private int[] enemyBulletHashBucketTotals;
	
	private Bullet[,] playerBulletHashBuckets;
	private int[] playerBulletHashBucketTotals;
	
	private PowerUp[,] powerUpHashBuckets;
	private int[] powerUpHashBucketTotals;
	
	/// <summary>
	/// Lower and upper clamps on the per-frame tick delta in Update. The upper value is 0.1
	/// seconds, so after a stall every timer and every movement advances by at most that much in
	/// one frame.
	/// </summary>
	private long minTicks;
	private long maxTicks=1000000;
	
	/// <summary>
	/// Time between player volleys in ticks: 750,000 ticks is 75 milliseconds. GAME_OVER_TIME and
	/// the warning, stage-message, tip and boss-explosion timers use the same tick unit.
	/// </summary>
	private float bulletInterval=750000.0f;
	private long lastTime;
	
	private PlayerShip playerShip;
	
	private float bulletTimer;
	private float enemyShipTimer;
	private float enemyShipInterval=25000000.0f;
	
	private ExplosionManager explosionManager;
	private WaveManager waveManager;
	/// <summary>
	/// Set in Start to the running Main so other code can reach it statically. If a second Main
	/// started, the later one would replace it.
	/// </summary>
	public static Main instance;
	
	
	private bool gameOver;		//flag for whether the player has died and the game is over
	private float gameOverTimer;	//holder for how long to display the previous frame and a "you're dead" message
	private float originalPlayerShipBlue=1;
	private float originalPlayerShipGreen=1;
	/// <summary>
	/// One second in ticks. After the player dies or the boss finishes dying, Update counts
	/// gameOverTimer down from this value before showing the end panel and playing the win or loss
	/// sound.
	/// </summary>
	private float GAME_OVER_TIME=10000000;
	
	private GUIStyle guiStyle;
	private string scoreString;
	private string healthString;
	
	private GUIStyle greyBoxStyle;
	private GUIStyle blackBoxStyle;
	private GUIStyle yellowBoxStyle;
	private GUIStyle redBoxStyle;
	
	private float warningTimer;
	private bool warningVisible;
	public bool warningFinished;
	private int warningFlashesSoFar;
	/// <summary>
	/// The warning text toggles every half second (5,000,000 ticks). Once warningFlashesSoFar
	/// passes warningFlashLimit, on the eleventh toggle at 5.5 seconds, the flash ends and the boss
	/// music starts.
	/// </summary>
	private float warningFlashTime=5000000;
	private int warningFlashLimit=10;
	
	private float interLevelMessageTimer;
	private int interLevelMessageStage;
	private bool interLevelMessageVisible;
	public bool interLevelMessageFinished;
	/// <summary>
	/// Stage-complete message timing: the stage becomes 1 once 4 seconds have passed, and the
	/// message closes once 8 seconds have passed.
	/// </summary>
	private float interLevelMessage1Time=40000000;
	private float interLevelMessage2Time=80000000;
	
	private float bossDeathExplosionTimer;
	/// <summary>
	/// Gap between the random explosions shown while a boss is dying: a quarter of a second.
	/// </summary>
	private float bossDeathExplosionTriggerTime=2500000;
	
	private EnemyShip lastShipHit;
	public int masterDifficulty;
	
	private GameObject playerBulletClipPlayer;
	private GameObject enemyBulletClipPlayer;
	private AudioClip enemyBulletClip;
	private GameObject playerHitClipPlayer;
	private AudioClip playerHitClip;
	private AudioClip enemyHitClip;
	private GameObject enemyHitClipPlayer;
	private GameObject coinClipPlayer;
	
	private GameObject mainThemePlayer;
	private AudioClip levelComplete;
	private GameObject levelCompletePlayer;
	private GameObject levelFailedPlayer;
	private GameObject bossThemePlayer;
	private GameObject ammoClipPlayer;
	private GameObject healthClipPlayer;
	
	private AudioClip klaxon;
	private GameObject klaxonPlayer;

	/// <summary>
	/// Set in Start from the build target: false for the web target and true for every other
	/// target.
	/// </summary>
	public bool FOR_TOUCH=false;
	/// <summary>
	/// Pointer positions in field units, written by updateTouchMousePosition. Each frame the
	/// difference between the current and the last position becomes the ship's relative movement.
	/// </summary>
	private float touchMovementLastX;
	private float touchMovementLastY;
	private float touchMovementCurrentX;
	private float touchMovementCurrentY;
	private bool touchMovementActive=true;
	
	
	private bool USE_SIMPLE_SHIPS;
	/// <summary>
	/// Stacks of freed bullet slot numbers, with the total as the stack height. A slot is pushed
	/// when its bullet dies, and a pop takes the most recently freed slot first.
	/// </summary>
	private int[] freePlayerBulletIndices;
	private int totalFreePlayerBulletIndices;
	private int[] freeEnemyBulletIndices;
	private int totalFreeEnemyBulletIndices;
	private int[] freeEnemyLargeBulletIndices;
	private int totalFreeEnemyLargeBulletIndices;
	
	private float planeSize=20.0f;
	private bool startedGameOverFadeOut;
	private bool startedFinalFadeOut;
	
	//power ups
	private PowerUp[] bulletPowerUps;
	private GameObject[] bulletPowerUpGFX;
	private int totalBulletPowerUps;
	private PowerUp[] healthPowerUps;
	private GameObject[] healthPowerUpGFX;
	private int totalHealthPowerUps;
	private PowerUp[] coinPowerUps;
	private GameObject[] coinPowerUpGFX;
	private int totalCoinPowerUps;
	private PowerUp[] smallCoinPowerUps;
	private GameObject[] smallCoinPowerUpGFX;
	private int totalSmallCoinPowerUps;
	private PowerUp[] bombPowerUps;
	private GameObject[] bombPowerUpGFX;
	private int totalBombPowerUps;
	private PowerUp[] lootPowerUps;
	private GameObject[] lootPowerUpGFX;
	private int totalLootPowerUps;
	/// <summary>
	/// Power-up odds, laid end to end across the [0,1) range of one random roll in spawnPowerUp, in
	/// the order bullet, bomb, health, coin, loot. With the defaults (0, 0, 0.3, 0.3, 0.4), a roll
	/// below 0.3 gives health, a roll below 0.6 gives a coin, and the rest give loot. Start changes
	/// coin and health by difficulty, and reaching the top weapon level changes them again.
	/// </summary>
	private float coinPowerUpChance=0.3f;
	private float healthPowerUpChance=0.3f;
	private float bulletPowerUpChance;
	private float bombPowerUpChance;
	private float lootPowerUpChance=0.4f;

	
	/// <summary>
	/// Wave difficulty thresholds for weapon upgrades, filled with 4, 8, 12 and 16 in Start.
	/// Whenever waveManager.Difficulty is above the first entry, spawnPowerUp removes it and drops
	/// a bullet power-up, and this check comes before the random roll.
	/// </summary>
	private System.Collections.Generic.List<int> bulletPowerUpSpawnPoints=new System.Collections.Generic.List<int>();
	
	//rising messages that drift up the screen to denote explanations of the scoring
	private RisingReadout[] risingReadouts;
	/// <summary>
	/// Number of readout slots created so far. A slot below this count is reused once it is no
	/// longer alive.
	/// </summary>
	private int totalRisingReadouts;
	
	//The randomizer used to spawn power ups.
	private System.Random powerUpRandom;
	
	private bool paused;
	private bool userHasQuitGame;
	public bool mobilePhysicalControlsActive=false;
	private bool musicOn;
	
	//PLayers for explosion SFX
	private GameObject[] explosionPlayers;
	/// <summary>
	/// Index of the explosion sound player for the next playExplosionSFX call. It stays in the
	/// range 0 to 3.
	/// </summary>
	int currentExplosionChannel;
	
	/// <summary>
	/// Five seconds in ticks at the start of the mission during which waveManager is not updated.
	/// delayBeforeEnemyStartTimer counts toward it.
	/// </summary>
	private float delayBeforeEnemyStart=50000000;
	private float delayBeforeEnemyStartTimer;
	
	private BGPlaneManager bgPlaneManager;
	
	private Texture2D gameOverBG;
	private Texture2D gameOverButton;
	
	private Texture2D gameOverBGBlack;
	private Texture2D gameOverBGWhite;
	
	private Texture2D gameOverButtonBlack;
	private Texture2D gameOverButtonWhite;
	private Texture2D gameOverButtonBlue;
	
	private GameObject clickSoundPlayer;
	private GameObject lootGetSoundPlayer;
	
	private float tipFlashTimer;
	private float tipFlashDuration=10000000;
	private float tipFlashesRemaining;
	private bool tipOn;
	private bool newHighScore;
	
	/// <summary>
	/// Set to the newly unlocked mission or area when the boss dies, and read by the end panel. -1
	/// means nothing was unlocked.
	/// </summary>
	private int unlockedLevelNumber=-1;
	private int unlockedAreaNumber=-1;
	
	/// <summary>
	/// Set by any hit the player takes before game over. The boss-kill grading uses it to tell
	/// grades A and B apart from C, even if health was later restored to full.
	/// </summary>
	private bool takenOneHit;
	
	private Texture2D eMedalTexture;
	private Texture2D dMedalTexture;
	private Texture2D cMedalTexture;
	private Texture2D bMedalTexture;
	private Texture2D aMedalTexture;
	
	private Texture2D facebookIconTexture;
	private Texture2D twitterIconTexture;
	
	private bool showingShareOptions;
	private ShareStatus shareStatus;
	private string currentFBShareString;
	private string currentTwitterShareString;
	
	//Paused box navigation things
	private int pausedOption;
	private bool noUse;
	
	private Texture2D healthHeartBack;
	private Texture2D healthHeartMask;
	private Texture2D healthHeartFront;
	
	private Texture2D pauseButtonTexture;
	
	/// <summary>
	/// Loads every asset the mission needs and builds all pools before the first Update. Some steps
	/// depend on earlier ones: building sizes must be set by theme before doInitialGridBuild sizes
	/// its arrays, and LoadingTransitionManager.Reveal runs only after everything exists.
	/// </summary>
	void Start ()
	{
		// Set before anything else, so any code run later in Start that uses Main.instance finds
		// this object.
		instance=this;
		mobilePhysicalControlsActive=MenuInputManager.physicalControlsActive;
		
		//load textures
		eMedalTexture=Instantiate(Resources.Load("Medals/Green Medal")) as Texture2D;
		dMedalTexture=Instantiate(Resources.Load("Medals/Blue Medal")) as Texture2D;
		cMedalTexture=Instantiate(Resources.Load("Medals/Bronze Medal")) as Texture2D;
		bMedalTexture=Instantiate(Resources.Load("Medals/Silver Medal")) as Texture2D;
		aMedalTexture=Instantiate(Resources.Load("Medals/Gold Medal")) as Texture2D;
		
		healthHeartBack=Instantiate(Resources.Load("hearts/Heart")) as Texture2D;
		healthHeartMask=Instantiate(Resources.Load("hearts/Heart_Mask")) as Texture2D;
		healthHeartFront=Instantiate(Resources.Load("hearts/Heart_Front")) as Texture2D;
		
		pauseButtonTexture=Instantiate(Resources.Load("GUI/Pause")) as Texture2D;
		
		facebookIconTexture=Instantiate(Resources.Load("Social/Facebook Icon")) as Texture2D;
		twitterIconTexture=Instantiate(Resources.Load("Social/Twitter Icon")) as Texture2D;
		
		//configure power up settings
		switch(ScoreKeeper.difficultyLevel)
		{
			// Higher difficulty moves odds from health to coins while loot keeps 0.4, so each
			// setting still sums to 1. Difficulties 0 and 1 keep health 0.3 and coin 0.3, 2 uses
			// 0.2/0.4, 3 uses 0.1/0.5, and 4 uses 0/0.6, leaving no health drops at all. Any other
			// value keeps the defaults.
			case 0:
				//Use defaults
				break;
			case 1:
				//Use defaults
				break;
			case 2:
				coinPowerUpChance=0.4f;
				healthPowerUpChance=0.2f;
				break;
			case 3:
				coinPowerUpChance=0.5f;
				healthPowerUpChance=0.1f;
				break;
			case 4:
				coinPowerUpChance=0.6f;
				healthPowerUpChance=0.0f;
				break;
		}
		
		//Turn the tip flash on the first time the player reaches this level. The tip flash is basically an example of how to control.
		if(PlayerPrefs.GetInt("SeenTipFlash")==0)
		{
			// The flag is stored at once, so the control tip appears only on the first mission
			// started with these saved preferences. tipFlashesRemaining and tipFlashTimer then
			// drive the blinking in Update.
			PlayerPrefs.SetInt("SeenTipFlash",1);
			tipOn=true;
			tipFlashesRemaining=5;
			tipFlashTimer=tipFlashDuration;
		}
		
		gameOverBG=Instantiate(Resources.Load("RPGAssets/RPGTabTexture")) as Texture2D;
		gameOverButton=Instantiate(Resources.Load("RPGAssets/RPGTabTexture")) as Texture2D;
		
		gameOverBGBlack=Instantiate(Resources.Load("RPGAssets/BlackTab")) as Texture2D;
		gameOverButtonBlack=Instantiate(Resources.Load("RPGAssets/BlackTab")) as Texture2D;
		
		gameOverBGWhite=Instantiate(Resources.Load("RPGAssets/WhiteTab")) as Texture2D;
		gameOverButtonWhite=Instantiate(Resources.Load("RPGAssets/WhiteTab")) as Texture2D;
		
		gameOverButtonBlue=Instantiate(Resources.Load("RPGAssets/BlueTab")) as Texture2D;
		
		// A missing Music key defaults to ON, so music plays unless a different value has been
		// saved.
		if(PlayerPrefs.GetString("Music","ON")=="ON")
		{
			musicOn=true;
		}
		else
		{
			musicOn=false;
		}
		//Has to happen before the GUI styles are loaded off the ScoreKeeper
		MissionDataManager.StartMission(ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel);
		
		USE_SIMPLE_SHIPS=false;
		// Each free-slot stack is as large as its pool, so every slot of that pool fits on the
		// stack at the same time.
		freePlayerBulletIndices=new int[MAX_PLAYER_BULLETS];
		totalFreePlayerBulletIndices=0;
		freeEnemyBulletIndices=new int[MAX_ENEMY_BULLETS];
		totalFreeEnemyBulletIndices=0;
		freeEnemyLargeBulletIndices=new int[MAX_ENEMY_BULLETS];
		totalFreeEnemyLargeBulletIndices=0;
		
		
		if(USE_SIMPLE_SHIPS)
		{
			playerShipGFX=Instantiate(Resources.Load("SimpleShip")) as GameObject;
		}
		else
		{
			playerShipGFX=Instantiate(Resources.Load("Enemy Glob Mobile")) as GameObject;
		}
		ScoreKeeper.score=0;
		// The running score always starts at zero. The high score it is compared against is the
		// saved best for this theme and difficulty.
		ScoreKeeper.hiScore=ScoreKeeper.missionHighScores[ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel];
		
		if(PlatformSettings.TARGET==PlatformSettings.WEB)
		{
			FOR_TOUCH=false;
		}
		else
		{
			FOR_TOUCH=true;
		}
		
		upPressed=false;
		downPressed=false;
		leftPressed=false;
		rightPressed=false;
		firePressed=false;
		
		// The second dimension of each bucket array is the size of its pool: 200 player bullets,
		// 600 enemy bullets and 100 enemy ships.
		hashBuckets=new BaseShip[BaseShip.MAX_HASH_BUCKETS,100];
		hashBucketTotals=new int[BaseShip.MAX_HASH_BUCKETS];
		playerBullets=new Bullet[MAX_PLAYER_BULLETS];	//if you change this size, UPDATE IT IN THE HASH STRUCTURES TOO!!!!!!!!!
		playerBulletGFX=new GameObject[MAX_PLAYER_BULLETS];
		playerBulletHashBuckets=new Bullet[BaseShip.MAX_HASH_BUCKETS,MAX_PLAYER_BULLETS];
		playerBulletHashBucketTotals=new int[BaseShip.MAX_HASH_BUCKETS];
		enemyBullets=new Bullet[MAX_ENEMY_BULLETS];
		enemySmallBulletGFX=new GameObject[MAX_ENEMY_BULLETS];
		enemyBulletGFX=new GameObject[MAX_ENEMY_BULLETS];
		enemyLargeBulletGFX=new GameObject[MAX_ENEMY_BULLETS];
		enemyBulletHashBuckets=new Bullet[BaseShip.MAX_HASH_BUCKETS,MAX_ENEMY_BULLETS];
		enemyBulletHashBucketTotals=new int[BaseShip.MAX_HASH_BUCKETS];
		enemyShips=new EnemyShip[MAX_ENEMY_SHIPS];
		enemyShipGFX=new GameObject[MAX_ENEMY_TYPES,MAX_ENEMY_SHIPS];
		enemyShipGFXCounts=new int[MAX_ENEMY_TYPES];
		enemyShipHashBuckets=new EnemyShip[BaseShip.MAX_HASH_BUCKETS,MAX_ENEMY_SHIPS];
		enemyShipHashBucketTotals=new int[BaseShip.MAX_HASH_BUCKETS];
		// Every type's graphics count starts at zero, and allocateEnemyShipGFX creates objects on
		// demand.
		for(int i=0;i<MAX_ENEMY_TYPES;i++)
		{
			enemyShipGFXCounts[i]=0;
		}
		
		
		// One generator is shared by all power-up rolls for the mission.
		powerUpRandom=new System.Random();
		bulletPowerUps=new PowerUp[MAX_BULLET_POWER_UPS];
		bulletPowerUpGFX=new GameObject[MAX_BULLET_POWER_UPS];
		healthPowerUps=new PowerUp[MAX_HEALTH_POWER_UPS];
		healthPowerUpGFX=new GameObject[MAX_HEALTH_POWER_UPS];
		coinPowerUps=new PowerUp[MAX_COIN_POWER_UPS];
		coinPowerUpGFX=new GameObject[MAX_COIN_POWER_UPS];
		smallCoinPowerUps=new PowerUp[MAX_SMALL_COIN_POWER_UPS];
		smallCoinPowerUpGFX=new GameObject[MAX_SMALL_COIN_POWER_UPS];
		totalSmallCoinPowerUps=0;
		bombPowerUps=new PowerUp[MAX_BOMB_POWER_UPS];
		bombPowerUpGFX=new GameObject[MAX_BOMB_POWER_UPS];
		lootPowerUps=new PowerUp[MAX_LOOT_POWER_UPS];
		lootPowerUpGFX=new GameObject[MAX_LOOT_POWER_UPS];
		
		// Seeds the frame clock so the first Update measures from here. Update clamps any large
		// first delta to maxTicks.
		lastTime=System.DateTime.Now.Ticks;
		
		explosionManager=new ExplosionManager();
		playerShip=new PlayerShip();
		playerShip.init();
		playerShip.gameObject=playerShipGFX;
		playerShip.resetElementRecords();
		
		// Each theme picks its own wave script, and any other theme value falls back to the base
		// WaveManager.
		switch(ScoreKeeper.levelTheme)
		{
			case ScoreKeeper.THEME_FOREST:
				waveManager=new WaveManagerForest();
				break;
			case ScoreKeeper.THEME_CITY:
				waveManager=new WaveManagerCity();
				break;
			case ScoreKeeper.THEME_OCEAN:
				waveManager=new WaveManagerOcean();
				break;
			case ScoreKeeper.THEME_TUNDRA:
				waveManager=new WaveManagerTundra();
				break;
			case ScoreKeeper.THEME_DESERT:
				waveManager=new WaveManagerDesert();
				break;
			default:
				waveManager=new WaveManager();
				break;
		}
		
		Vector3[] lVertices=new Vector3[3];
		Vector2[] lUV=new Vector2[3];
		int[] lTriangles=new int[3];	//We have one triangle and 3 vertices
		Color[] lColor=new Color[3];
		lVertices[0]=new Vector3(10,10,9);
		lVertices[1]=new Vector3(10,0,9);
		lVertices[2]=new Vector3(0,0,9);
		lUV[0]=new Vector2(0,1);
		lUV[1]=new Vector2(1,0);
		lUV[2]=new Vector2(0,0);
		lTriangles[0]=0;
		lTriangles[1]=1;
		lTriangles[2]=2;
		lColor[0]=Color.white;
		lColor[1]=Color.white;
		lColor[2]=Color.white;
		
		// Solid-colour 1x1 textures. Apply uploads the pixel, and a GUIStyle background stretches
		// it over any box, giving flat grey, black, yellow and red rectangles for health bars, HUD
		// panels and the pause backdrop.
		Texture2D greyBoxTexture=new Texture2D(1,1);
		greyBoxTexture.SetPixel(0,0,new Color(0.8f,0.8f,0.8f));
		greyBoxTexture.Apply();
		Texture2D blackBoxTexture=new Texture2D(1,1);
		blackBoxTexture.SetPixel(0,0,Color.black);
		blackBoxTexture.Apply();
		Texture2D yellowBoxTexture=new Texture2D(1,1);
		yellowBoxTexture.SetPixel(0,0,Color.yellow);
		yellowBoxTexture.Apply();
		Texture2D redBoxTexture=new Texture2D(1,1);
		redBoxTexture.SetPixel(0,0,Color.red);
		redBoxTexture.Apply();
		
		greyBoxStyle=new GUIStyle();
		greyBoxStyle.normal.background=greyBoxTexture;
		blackBoxStyle=new GUIStyle();
		blackBoxStyle.normal.background=blackBoxTexture;
		yellowBoxStyle=new GUIStyle();
		yellowBoxStyle.normal.background=yellowBoxTexture;
		redBoxStyle=new GUIStyle();
		redBoxStyle.normal.background=redBoxTexture;
	
	
		enemyHitClipPlayer=Instantiate(Resources.Load("DummySFXEnemyHit")) as GameObject;
		
		enemyBulletClip=Instantiate(Resources.Load("enemy_laser")) as AudioClip;
		enemyBulletClipPlayer=Instantiate(Resources.Load("EnemyBulletClipPlayer")) as GameObject;
		
		playerHitClipPlayer=Instantiate(Resources.Load("PlayerHitClipPlayer")) as GameObject;
		playerHitClip=Instantiate(Resources.Load("player_take_hit")) as AudioClip;
		
		//this clip plays when an enemy takes damage.
		enemyHitClip=Instantiate(Resources.Load("player_hits_enemy")) as AudioClip;
		
		playerBulletClipPlayer=Instantiate(Resources.Load("PlayerBulletClipPlayer")) as GameObject;
		ammoClipPlayer=Instantiate(Resources.Load("AmmoClipPlayer")) as GameObject;
		clickSoundPlayer=Instantiate(Resources.Load("ClickSoundPlayer")) as GameObject;
		
		coinClipPlayer=Instantiate(Resources.Load("CoinClipPlayer")) as GameObject;
		healthClipPlayer=Instantiate(Resources.Load("HealthClipPlayer")) as GameObject;
		
		lootGetSoundPlayer=Instantiate(Resources.Load("LootGetSoundPlayer")) as GameObject;
		
		klaxon=Instantiate(Resources.Load("Siren")) as AudioClip;
		klaxonPlayer=Instantiate(Resources.Load("KlaxonPlayer")) as GameObject;
		levelComplete=Instantiate(Resources.Load("LevelComplete")) as AudioClip;
		levelCompletePlayer=Instantiate(Resources.Load("LevelCompletePlayer")) as GameObject;
		levelFailedPlayer=Instantiate(Resources.Load("LevelFailedPlayer")) as GameObject;
		
		// Only forest, city and ocean have their own music; every other theme uses the forest
		// player.
		switch(ScoreKeeper.levelTheme)
		{
			case ScoreKeeper.THEME_FOREST:
				mainThemePlayer=Instantiate(Resources.Load("ForestThemePlayer")) as GameObject;
				break;
			case ScoreKeeper.THEME_CITY:
				mainThemePlayer=Instantiate(Resources.Load("CityThemePlayer")) as GameObject;
				break;
			case ScoreKeeper.THEME_OCEAN:
				mainThemePlayer=Instantiate(Resources.Load("OceanThemePlayer")) as GameObject;
				break;
			default:
				mainThemePlayer=Instantiate(Resources.Load("ForestThemePlayer")) as GameObject;
				break;
		}
		bossThemePlayer=Instantiate(Resources.Load("BossThemePlayer")) as GameObject;
		
		// Music starts only when the saved preference is on. The boss warning and the stage
		// message later stop and start these same players, and they check musicOn again before
		// restarting music.
		if(musicOn)
		{
			mainThemePlayer.audio.Play();
		}
		
		
		bgPlaneManager=new BGPlaneManager();
		bgPlaneManager.Init();
		
		planeSize=20;
		float groundZVal=10;
				
		// Every theme keeps a 3 by 6 grid of 6-unit blocks with 0.5-unit roads and 2 by 2
		// footprints. Themes differ in ground prefab, building count and height range. The city's
		// 18 buildings can fill all 18 cells; ocean and desert have one building and tundra and
		// forest five, so their other cells stay empty.
		string groundPrefab=string.Empty;
		switch(ScoreKeeper.levelTheme)
		{
			case ScoreKeeper.THEME_CITY:
				groundPrefab="CityGround";
				MAX_BUILDINGS=18;
				BUILDING_BLOCK_SIZE=6.0f;
				BUILDING_ROAD_WIDTH=0.5f;
				MIN_BUILDING_WIDTH=2;
				MAX_BUILDING_WIDTH=2;
				MIN_BUILDING_DEPTH=2;
				MAX_BUILDING_DEPTH=2;
				MIN_BUILDING_HEIGHT=1;
				MAX_BUILDING_HEIGHT=2;
				BUILDING_GRID_WIDTH=3;
				BUILDING_GRID_HEIGHT=6;
				break;
			case ScoreKeeper.THEME_OCEAN:
				groundPrefab="SeaGround";
				MAX_BUILDINGS=1;
				BUILDING_BLOCK_SIZE=6.0f;
				BUILDING_ROAD_WIDTH=0.5f;
				MIN_BUILDING_WIDTH=2;
				MAX_BUILDING_WIDTH=2;
				MIN_BUILDING_DEPTH=2;
				MAX_BUILDING_DEPTH=2;
				MIN_BUILDING_HEIGHT=1;
				MAX_BUILDING_HEIGHT=1;
				BUILDING_GRID_WIDTH=3;
				BUILDING_GRID_HEIGHT=6;
				break;
			case ScoreKeeper.THEME_TUNDRA:
				groundPrefab="TundraGround";
				MAX_BUILDINGS=5;
				BUILDING_BLOCK_SIZE=6.0f;
				BUILDING_ROAD_WIDTH=0.5f;
				MIN_BUILDING_WIDTH=2;
				MAX_BUILDING_WIDTH=2;
				MIN_BUILDING_DEPTH=2;
				MAX_BUILDING_DEPTH=2;
				MIN_BUILDING_HEIGHT=1;
				MAX_BUILDING_HEIGHT=1;
				BUILDING_GRID_WIDTH=3;
				BUILDING_GRID_HEIGHT=6;
				break;
			case ScoreKeeper.THEME_DESERT:
				groundPrefab="DesertGround";
				MAX_BUILDINGS=1;
				BUILDING_BLOCK_SIZE=6.0f;
				BUILDING_ROAD_WIDTH=0.5f;
				MIN_BUILDING_WIDTH=2;
				MAX_BUILDING_WIDTH=2;
				MIN_BUILDING_DEPTH=2;
				MAX_BUILDING_DEPTH=2;
				MIN_BUILDING_HEIGHT=3;
				MAX_BUILDING_HEIGHT=3;
				BUILDING_GRID_WIDTH=3;
				BUILDING_GRID_HEIGHT=6;
				break;
			case ScoreKeeper.THEME_FOREST:
				groundPrefab="ForestGround";
				MAX_BUILDINGS=5;
				BUILDING_BLOCK_SIZE=6.0f;
				BUILDING_ROAD_WIDTH=0.5f;
				MIN_BUILDING_WIDTH=2;
				MAX_BUILDING_WIDTH=2;
				MIN_BUILDING_DEPTH=2;
				MAX_BUILDING_DEPTH=2;
				MIN_BUILDING_HEIGHT=8;
				MAX_BUILDING_HEIGHT=13;
				BUILDING_GRID_WIDTH=3;
				BUILDING_GRID_HEIGHT=6;
				break;
		}
		// The ground layer gets a vector built from the same buildingGridYSpeed that scrolls the
		// buildings in Update, and it sits at the shared groundZVal depth.
		bgPlaneManager.AddLevel(3, 3, planeSize, planeSize, new Vector3(0.0f, -buildingGridYSpeed, 0.0f), new Vector3(0, 22.5f, groundZVal), groundPrefab);
		
		// Must come after the theme switch, because the grid and building arrays are sized from
		// the values that switch sets.
		doInitialGridBuild();
		
		startedGameOverFadeOut=false;
		totalRisingReadouts=0;
		risingReadouts=new RisingReadout[MAX_RISING_READOUTS];
		
		ScoreKeeper.moneyEarnedThisGame=0;
		
		paused=false;
		userHasQuitGame=false;
		
		// Four separate sound objects for explosions, used in turn by playExplosionSFX.
		explosionPlayers=new GameObject[MAX_EXPLOSION_CHANNELS];
		for(int i=0;i<MAX_EXPLOSION_CHANNELS;i++)
		{
			explosionPlayers[i]=Instantiate(Resources.Load("Explosion2DSFX")) as GameObject;
		}
		currentExplosionChannel=0;
		
		// spawnPowerUp uses these thresholds in order. Once all four are used up, no more bullet
		// power-ups appear.
		bulletPowerUpSpawnPoints.Add(4);
		bulletPowerUpSpawnPoints.Add(8);
		bulletPowerUpSpawnPoints.Add(12);
		bulletPowerUpSpawnPoints.Add(16);
		
		// The stage-complete message shows this value plus one.
		masterDifficulty=ScoreKeeper.difficultyLevel;
		
		LoadingTransitionManager.Reveal();
	}
	
	/// <summary>
	/// Plays the current channel, then moves to the next in round-robin order. With four channels
	/// the sequence is 0, 1, 2, 3, 0, so a fifth explosion restarts the first player's sound.
	/// </summary>
	public void playExplosionSFX()
	{
		explosionPlayers[currentExplosionChannel].audio.Play();
		currentExplosionChannel++;
		if(currentExplosionChannel>=MAX_EXPLOSION_CHANNELS)
		{
			currentExplosionChannel-=MAX_EXPLOSION_CHANNELS;
		}
	}
	
	//spawn a readout that rises and fades after a delay near the location
	private void spawnRisingReadout(float newX,float newY,string newMessage)
	{
		//first find a non-alive readout
		for(int i=0;i<totalRisingReadouts;i++)
		{
			// Reuses the first readout whose animation has finished before creating a new one.
			// When all 100 exist and are alive, the message is dropped.
			if(!risingReadouts[i].alive)
			{
				risingReadouts[i].init(newX,newY,newMessage);
				return;
			}
		}
		if(totalRisingReadouts<MAX_RISING_READOUTS)
		{
			risingReadouts[totalRisingReadouts]=new RisingReadout();
			risingReadouts[totalRisingReadouts].init(newX,newY,newMessage);
			totalRisingReadouts++;
		}
	}
	
	/// <summary>
	/// Converts the pointer position from screen pixels to field units, using one scale for both
	/// axes based on screen height. For example, if FIELD_HEIGHT were 300 on a 600-pixel-high
	/// screen, a pointer at x 400 would map to 200.
	/// </summary>
	private void updateTouchMousePosition()
	{
		float ratio=(BaseShip.FIELD_HEIGHT/Screen.height);
		touchMovementCurrentY=(Input.mousePosition.y*ratio);
		touchMovementCurrentX=(Input.mousePosition.x*ratio);
	}
	
	/// <summary>
	/// Switches from the boss music to the level-complete sound and restarts the message clock at
	/// stage 0. The message ends only through updateInterLevelMessage or a direct call to
	/// endInterLevelMessage.
	/// </summary>
	public void startInterLevelMessage()
	{
		bossThemePlayer.audio.Stop();
		levelCompletePlayer.audio.Play();
		interLevelMessageTimer=0;
		interLevelMessageFinished=false;
		interLevelMessageStage=0;
		interLevelMessageVisible=true;
	}
	/// <summary>
	/// Hides the message, marks it finished for callers that poll interLevelMessageFinished, and
	/// resumes the main theme if music is on.
	/// </summary>
	public void endInterLevelMessage()
	{
		interLevelMessageFinished=true;
		interLevelMessageVisible=false;
		if(musicOn)
		{
			mainThemePlayer.audio.Play();
		}
	}
	/// <summary>
	/// Advances the message clock by the tick delta. Between 4 and 8 seconds the stage is 1. At 8
	/// seconds or later endInterLevelMessage runs, and it runs again on every later call.
	/// </summary>
	public void updateInterLevelMessage(float timeElapsed)
	{
		interLevelMessageTimer+=timeElapsed;
		if(interLevelMessageTimer>interLevelMessage1Time)
		{
			if(interLevelMessageTimer<interLevelMessage2Time)
			{
				interLevelMessageStage=1;
			}
			else
			{
				endInterLevelMessage();
			}
		}
	}
	
	//the "WARNING" flash on the screen at boss start
	public void startWarningFlash()
	{
		// Starts the boss warning by stopping the main theme. updateWarningFlash then toggles the
		// text until endWarningFlash starts the boss theme.
		warningTimer=0;
		warningFinished=false;
		warningFlashesSoFar=0;
		mainThemePlayer.audio.Stop();
	}
	
	/// <summary>
	/// Leaves the text hidden and sets warningFinished for callers. The boss theme starts only if
	/// music is on.
	/// </summary>
	public void endWarningFlash()
	{
		warningVisible=false;
		warningFinished=true;
		if(musicOn)
		{
			bossThemePlayer.audio.Play();
		}
	}
	
	/// <summary>
	/// Subtracting warningFlashTime instead of zeroing keeps the leftover ticks, so toggles stay
	/// half a second apart. If the text starts hidden, it shows on toggles 1, 3, 5, 7, 9 and 11,
	/// with the klaxon each time. The eleventh toggle also ends the flash, so the klaxon sounds six
	/// times.
	/// </summary>
	public void updateWarningFlash(float timeElapsed)
	{
		warningTimer+=timeElapsed;
		if(warningTimer>warningFlashTime)
		{
			warningVisible=!warningVisible;
			if(warningVisible)
			{
				klaxonPlayer.audio.Play();
			}
			warningTimer-=warningFlashTime;
			warningFlashesSoFar++;
			if(warningFlashesSoFar>warningFlashLimit)
			{
				endWarningFlash();
			}
		}
	}
	
	//pass true for the bool to force a small coin. A random power up is the default.
	private void spawnPowerUp(float newX,float newY,bool forceSmallCoin=false)
	{
		// One roll in [0,1) per call, drawn even when a small coin is forced. After the weapon
		// tops out, the odds become bullet 0, bomb 0, health 0.1, coin 0.9 and loot 0.4. A roll
		// under 0.1 then gives health, a roll from 0.1 up to 1.0 gives a coin, and the loot range
		// starts at 1.0, which the roll never reaches.
		double chance=powerUpRandom.NextDouble();
		int i;
		
		
		// A forced small coin reuses the first dead coin slot, or else adds a new one while there
		// are fewer than 100. If the pool is full and every coin is alive, nothing spawns.
		if(forceSmallCoin)
		{
			for(i=0;i<totalSmallCoinPowerUps;i++)
			{
				if(!smallCoinPowerUps[i].alive)
				{
					smallCoinPowerUps[i].init();
					smallCoinPowerUps[i].x=newX;
					smallCoinPowerUps[i].y=newY;
					smallCoinPowerUpGFX[i].SetActiveRecursively(true);
					smallCoinPowerUpGFX[i].transform.position=new Vector3(smallCoinPowerUps[i].getUnityX(),smallCoinPowerUps[i].getUnityY(),0);
					return;
				}
			}
			if(totalSmallCoinPowerUps<MAX_SMALL_COIN_POWER_UPS)
			{
				smallCoinPowerUps[totalSmallCoinPowerUps]=new PowerUp();
				smallCoinPowerUps[totalSmallCoinPowerUps].init();
				smallCoinPowerUps[totalSmallCoinPowerUps].x=newX;
				smallCoinPowerUps[totalSmallCoinPowerUps].y=newY;
				smallCoinPowerUpGFX[totalSmallCoinPowerUps]=Instantiate(Resources.Load("CoinPowerUp")) as GameObject;
				smallCoinPowerUpGFX[totalSmallCoinPowerUps].SetActiveRecursively(true);
				smallCoinPowerUpGFX[totalSmallCoinPowerUps].transform.position=new Vector3(smallCoinPowerUps[totalSmallCoinPowerUps].getUnityX(),smallCoinPowerUps[totalSmallCoinPowerUps].getUnityY(),0);
				// The 1.5 scale is applied only when the object is first created; reused objects
				// keep it.
				smallCoinPowerUpGFX[totalSmallCoinPowerUps].transform.localScale=new Vector3(1.5f,1.5f,1.5f);
				totalSmallCoinPowerUps++;
			}
		}
		else
		{
			// A passed threshold takes priority over the random roll and removes only one
			// threshold per call. Its power-up always takes a new slot instead of reusing one, and
			// with four thresholds a mission creates at most four bullet power-ups.
			if(bulletPowerUpSpawnPoints.Count>0 && (waveManager.Difficulty>bulletPowerUpSpawnPoints[0] && totalBulletPowerUps<MAX_BULLET_POWER_UPS))
			{
				bulletPowerUpSpawnPoints.RemoveAt(0);
				
				bulletPowerUps[totalBulletPowerUps]=new PowerUp();
				bulletPowerUps[totalBulletPowerUps].init();
				bulletPowerUps[totalBulletPowerUps].x=newX;
				bulletPowerUps[totalBulletPowerUps].y=newY;
				bulletPowerUpGFX[totalBulletPowerUps]=Instantiate(Resources.Load("BulletPowerUp")) as GameObject;
				bulletPowerUpGFX[totalBulletPowerUps].SetActiveRecursively(true);
				bulletPowerUpGFX[totalBulletPowerUps].transform.position=new Vector3(bulletPowerUps[totalBulletPowerUps].getUnityX(),bulletPowerUps[totalBulletPowerUps].getUnityY(),0);
				totalBulletPowerUps++;
			}
			else if(chance>=bulletPowerUpChance && chance<bulletPowerUpChance+bombPowerUpChance)
			{
				//spawn a bomb
				for(i=0;i<totalBombPowerUps;i++)
				{
					if(!bombPowerUps[i].alive)
					{
						bombPowerUps[i].init();
						bombPowerUps[i].x=newX;
						bombPowerUps[i].y=newY;
						bombPowerUpGFX[i].SetActiveRecursively(true);
						bombPowerUpGFX[i].transform.position=new Vector3(bombPowerUps[i].getUnityX(),bombPowerUps[i].getUnityY(),0);
						return;
					}
				}
				if(totalBombPowerUps<MAX_BOMB_POWER_UPS)
				{
					bombPowerUps[totalBombPowerUps]=new PowerUp();
					bombPowerUps[totalBombPowerUps].init();
					bombPowerUps[totalBombPowerUps].x=newX;
					bombPowerUps[totalBombPowerUps].y=newY;
					bombPowerUpGFX[totalBombPowerUps]=Instantiate(Resources.Load("BombPowerUp")) as GameObject;
					bombPowerUpGFX[totalBombPowerUps].SetActiveRecursively(true);
					bombPowerUpGFX[totalBombPowerUps].transform.position=new Vector3(bombPowerUps[totalBombPowerUps].getUnityX(),bombPowerUps[totalBombPowerUps].getUnityY(),0);
					totalBombPowerUps++;
				}
			}
			else if(chance>=bulletPowerUpChance+bombPowerUpChance && chance<bulletPowerUpChance+bombPowerUpChance+healthPowerUpChance)
			{
				//spawn a health
				for(i=0;i<totalHealthPowerUps;i++)
				{
					if(!healthPowerUps[i].alive)
					{
						healthPowerUps[i].init();
						healthPowerUps[i].x=newX;
						healthPowerUps[i].y=newY;
						healthPowerUpGFX[i].SetActiveRecursively(true);
						healthPowerUpGFX[i].transform.position=new Vector3(healthPowerUps[i].getUnityX(),healthPowerUps[i].getUnityY(),0);
						return;
					}
				}
				if(totalHealthPowerUps<MAX_HEALTH_POWER_UPS)
				{
					healthPowerUps[totalHealthPowerUps]=new PowerUp();
					healthPowerUps[totalHealthPowerUps].init();
					healthPowerUps[totalHealthPowerUps].x=newX;
					healthPowerUps[totalHealthPowerUps].y=newY;
					healthPowerUpGFX[totalHealthPowerUps]=Instantiate(Resources.Load("HealthPowerUp")) as GameObject;
					healthPowerUpGFX[totalHealthPowerUps].SetActiveRecursively(true);
					healthPowerUpGFX[totalHealthPowerUps].transform.position=new Vector3(healthPowerUps[totalHealthPowerUps].getUnityX(),healthPowerUps[totalHealthPowerUps].getUnityY(),0);
					totalHealthPowerUps++;
				}
			}
			else if(chance>=bulletPowerUpChance+bombPowerUpChance+healthPowerUpChance && chance<bulletPowerUpChance+bombPowerUpChance+healthPowerUpChance+coinPowerUpChance)
			{
				//spawn a coin
				for(i=0;i<totalCoinPowerUps;i++)
				{
					if(!coinPowerUps[i].alive)
					{
						coinPowerUps[i].init();
						coinPowerUps[i].x=newX;
						coinPowerUps[i].y=newY;
						coinPowerUpGFX[i].SetActiveRecursively(true);
						coinPowerUpGFX[i].transform.position=new Vector3(coinPowerUps[i].getUnityX(),coinPowerUps[i].getUnityY(),0);
						return;
					}
				}
				if(totalCoinPowerUps<MAX_COIN_POWER_UPS)
				{
					coinPowerUps[totalCoinPowerUps]=new PowerUp();
					coinPowerUps[totalCoinPowerUps].init();
					coinPowerUps[totalCoinPowerUps].x=newX;
					coinPowerUps[totalCoinPowerUps].y=newY;
					coinPowerUpGFX[totalCoinPowerUps]=Instantiate(Resources.Load("CoinPowerUp")) as GameObject;
					coinPowerUpGFX[totalCoinPowerUps].SetActiveRecursively(true);
					coinPowerUpGFX[totalCoinPowerUps].transform.position=new Vector3(coinPowerUps[totalCoinPowerUps].getUnityX(),coinPowerUps[totalCoinPowerUps].getUnityY(),0);
					totalCoinPowerUps++;
				}
			}
			else if(chance>=bulletPowerUpChance+bombPowerUpChance+healthPowerUpChance+coinPowerUpChance && chance<bulletPowerUpChance+bombPowerUpChance+healthPowerUpChance+coinPowerUpChance+lootPowerUpChance)
			{
				// Loot hands pooling to PowerUpHelper, which receives the count by reference so it
				// can update totalLootPowerUps.
				PowerUpHelper.SpawnPowerUp(newX,newY,lootPowerUps,lootPowerUpGFX,"LootSackPF_mobile",ref totalLootPowerUps,MAX_LOOT_POWER_UPS);
			}
		}
	}

	/// <summary>
	/// Formats the building index grid row by row, padding each cell on the left with zeros to six
	/// characters. For example, index 7 becomes 000007.
	/// </summary>
	private void printOutGrid()
	{
		string gridText=string.Empty;
		for(int r=0;r<BUILDING_GRID_HEIGHT;r++)
		{
			for(int c=0;c<BUILDING_GRID_WIDTH;c++)
			{
				string cellText=buildingGridIndices[c,r].ToString();
				while(cellText.Length<6)
				{
					cellText="0"+cellText;
				}
				
				gridText+=cellText+",";
			}
		}
	}
	
	/// <summary>
	/// Draws the whole in-game interface from state that Update maintains. It runs once per GUI
	/// event, so layout values are refreshed first, and menu input is polled here while paused or
	/// on the end panel. Draw order sets layering: readouts and enemy bars sit under the HUD, the
	/// pause menu and end panel draw over them, and the loading transition draws last.
	/// </summary>
	private void OnGUI()
	{
		ScreenFitter.getInstance().updateCalculations();
		
		
		for(int i=0;i<totalRisingReadouts;i++)
		{
			if(risingReadouts[i].alive)
			{
				
				// Each readout is drawn twice with the same text: a black copy at the shadow
				// offset first, then the yellow copy over it.
				GUI.Label(new Rect(risingReadouts[i].getGUIX()-ScreenFitter.getInstance().risingReadoutShadowX,risingReadouts[i].getGUIY()-ScreenFitter.getInstance().risingReadoutShadowY,ScreenFitter.getInstance().risingReadoutWidth,ScreenFitter.getInstance().risingReadoutHeight),risingReadouts[i].message,GlobalStyles.getInstance().blackStyles[GlobalStyles.MEDIUM]);
				GUI.Label(new Rect(risingReadouts[i].getGUIX()-ScreenFitter.getInstance().risingReadoutX,risingReadouts[i].getGUIY()-ScreenFitter.getInstance().risingReadoutY,ScreenFitter.getInstance().risingReadoutWidth,ScreenFitter.getInstance().risingReadoutHeight),risingReadouts[i].message,GlobalStyles.getInstance().yellowStyles[GlobalStyles.MEDIUM]);
			}
		}
		
		for(int i=0;i<totalEnemyShips;i++)
		{
			if(enemyShips[i].alive && enemyShips[i].health<enemyShips[i].maxHealth)
			{
				// Bars appear only on damaged ships. The full width is a tenth of the screen
				// height minus 6, using integer division, and the yellow part is scaled by health.
				// At 720 pixels high the bar is 66 wide, so a ship at 3 of 10 health shows 19.8 in
				// yellow over red, inside a grey frame 1 pixel larger on each side.
				float lgWidth=Screen.height/10-6;
				float lgWidthResize=lgWidth*enemyShips[i].health/enemyShips[i].maxHealth;
				float lgHeight=Screen.height/10-6;
				if(lgWidthResize<0)
				{
					lgWidthResize=0;
				}
				GUI.Box(new Rect(enemyShips[i].getGUIX()-1+Screen.height*0.05f,enemyShips[i].getGUIY()-1+Screen.height*0.03f,lgWidth+2,Screen.height*0.01f+2),string.Empty,greyBoxStyle);
				GUI.Box(new Rect(enemyShips[i].getGUIX()+Screen.height*0.05f,enemyShips[i].getGUIY()+Screen.height*0.03f,lgWidth,Screen.height*0.01f),string.Empty,redBoxStyle);
				GUI.Box(new Rect(enemyShips[i].getGUIX()+Screen.height*0.05f,enemyShips[i].getGUIY()+Screen.height*0.03f,lgWidthResize,Screen.height*0.01f),string.Empty,yellowBoxStyle);
			}
		}
		
		if(warningVisible)
		{
			// The shadow copy is offset by half a percent of the screen height, and the main text
			// is drawn over it.
			GUI.Label(new Rect(Screen.height*0.005f,Screen.height*0.005f,Screen.width,Screen.height),"WARNING!",GlobalStyles.getInstance().warningShadowStyles[GlobalStyles.EXTRA_LARGE]);
			GUI.Label(new Rect(0,0,Screen.width,Screen.height),"WARNING!",GlobalStyles.getInstance().warningStyles[GlobalStyles.EXTRA_LARGE]);
		}
		if(interLevelMessageVisible)
		{
			// masterDifficulty counts from 0, so difficulty 0 shows STAGE 1 COMPLETE!
			GUI.Label(new Rect(0,0,Screen.width,Screen.height),"STAGE "+(masterDifficulty+1)+" COMPLETE!",GlobalStyles.getInstance().redStyles[GlobalStyles.MEDIUM_LARGE]);
		}
		
		//draw health bar
		float healthPercentage=(((float)playerShip.health)/ScoreKeeper.startingHealth);
		
		if(healthPercentage<0)
		{
			healthPercentage=0;
		}
		
		// Pads the score with zeros to nine digits, so 1234 shows as 000001234. Longer scores are
		// shown unchanged.
		string scoreReadout=scoreString;
		
		while(scoreReadout.Length<9)
		{
			scoreReadout="0"+scoreReadout;
		}
		
		// The horizontal layout draws one black bar across the top with the score. The other
		// layout draws two side bars and rotates the score to run vertically.
		if(ScreenFitter.getInstance().hudIsHorizontal)
		{
			GUI.Box(ScreenFitter.getInstance().topHUDRect,string.Empty,blackBoxStyle);
			GUI.Label(new Rect(Screen.width/6+Screen.width*(0.41666666f),0,Screen.width*(0.41666666f),Screen.height*(0.0444f)),"SCORE: "+scoreReadout,GlobalStyles.getInstance().scoreStyles[GlobalStyles.MEDIUM]);
			
			GUI.DrawTexture(ScreenFitter.getInstance().whiteBorderRects[0],gameOverBGWhite);
		}
		else
		{
			GUI.Box(ScreenFitter.getInstance().leftHUDRect,string.Empty,blackBoxStyle);
			GUI.Box(ScreenFitter.getInstance().rightHUDRect,string.Empty,blackBoxStyle);
			
			GUI.Box(ScreenFitter.getInstance().leftHUDRect,string.Empty,blackBoxStyle);
			GUI.Box(ScreenFitter.getInstance().rightHUDRect,string.Empty,blackBoxStyle);
			
			GUI.DrawTexture(ScreenFitter.getInstance().whiteBorderRects[0],gameOverBGWhite);
			GUI.DrawTexture(ScreenFitter.getInstance().whiteBorderRects[1],gameOverBGWhite);
			
			// Rotates about the bottom-left corner and undoes it straight after, so only the score
			// label is drawn rotated and later drawing is unaffected.
			GUIUtility.RotateAroundPivot(90, new Vector2(0,Screen.height));
			GUI.Label(ScreenFitter.getInstance().scoreReadoutRect,"SCORE: "+scoreReadout,GlobalStyles.getInstance().scoreStyles[GlobalStyles.MEDIUM_LARGE]);
			GUIUtility.RotateAroundPivot(-90, new Vector2(0,Screen.height));
		}
		
		#region HealthHearts
		// Each heart stands for two health points, and only hearts within ShopSettings' starting
		// health are drawn. Each is layered as back, then a mask for missing health, then front.
		// With health 3, heart 0 (needs 2) stays full, heart 1 (needs 4) gets a half mask because
		// 3 equals 4-1, and heart 2 (needs 6) is fully masked.
		for(int i=0;i<ScreenFitter.getInstance().healthHeartRects.Length;i++)
		{
			if((i+1)*2<=ShopSettings.getInstance().startingHealth)
			{
				GUI.DrawTexture(ScreenFitter.getInstance().healthHeartRects[i],healthHeartBack,ScaleMode.ScaleToFit,true);
				
				if(playerShip.health<(i+1)*2)
				{
					// The half mask covers the right half of the heart in the horizontal HUD and
					// the top half in the vertical one.
					if(playerShip.health==(i+1)*2-1)
					{
						if(ScreenFitter.getInstance().hudIsHorizontal)
						{
							GUI.DrawTexture(new Rect(ScreenFitter.getInstance().healthHeartRects[i].x+ScreenFitter.getInstance().healthHeartRects[i].width*0.5f,
								ScreenFitter.getInstance().healthHeartRects[i].y,
								ScreenFitter.getInstance().healthHeartRects[i].width*0.5f,
								ScreenFitter.getInstance().healthHeartRects[i].height),healthHeartMask,ScaleMode.StretchToFill,true);
						}
						else
						{
							GUI.DrawTexture(new Rect(ScreenFitter.getInstance().healthHeartRects[i].x,
								ScreenFitter.getInstance().healthHeartRects[i].y,
								ScreenFitter.getInstance().healthHeartRects[i].width,
								ScreenFitter.getInstance().healthHeartRects[i].height*0.5f),healthHeartMask,ScaleMode.StretchToFill,true);
						}
					}
					else
					{
						GUI.DrawTexture(ScreenFitter.getInstance().healthHeartRects[i],healthHeartMask,ScaleMode.StretchToFill,true);
					}
				}
				GUI.DrawTexture(ScreenFitter.getInstance().healthHeartRects[i],healthHeartFront,ScaleMode.ScaleToFit,true);
			}
		}
		#endregion
		
		//draw Pause button unless physical controls are in use
		if(!mobilePhysicalControlsActive && !PlatformSettings.FOR_OUYA)
		{
			// The visible pause button is hidden while physical controls are in use or a platform
			// flag in PlatformSettings is set. Taps are tested in Update against a separate
			// invisible pause rectangle.
			GUI.DrawTexture(new Rect(ScreenFitter.getInstance().pauseButtonX,ScreenFitter.getInstance().pauseButtonY,
				ScreenFitter.getInstance().pauseButtonWidth,ScreenFitter.getInstance().pauseButtonHeight),pauseButtonTexture,ScaleMode.StretchToFill);
		}
		
		#region PauseMenu
		// The pause menu polls MenuInputManager itself, because Update does nothing but keep time
		// while paused.
		if(paused)
		{
			float margin=Screen.height*0.025f;
			float x=margin;
			float width=Screen.width-margin*2;
			float height;
			MenuInputManager.Update();
			bool selectPressed=MenuInputManager.selectPressed;
			bool backPressed=MenuInputManager.backPressed;
			
			// Rows are sized for a five-row layout with six margins, and x holds the vertical
			// position. At 720 pixels high the margin is 18 and each button is 122.4 high: RESUME
			// at 158.4 and QUIT at 298.8, with the grey backdrop starting at 140.4 and spanning
			// both.
			height=(Screen.height-(margin*6))/5;
			
			x+=margin+height;
			GUI.Box(new Rect(0,x-margin,Screen.width,margin*3+height*2),string.Empty,greyBoxStyle);
			GUI.DrawTexture(new Rect(margin,x,width,height),gameOverButtonBlack,ScaleMode.StretchToFill,false);
			// Up or down switches the highlight between options 0 and 1. The highlight is blue
			// under physical controls and white otherwise, and the unselected button is always
			// white.
			if(pausedOption==0)
			{
				if(MenuInputManager.downPressed || MenuInputManager.upPressed)
				{
					pausedOption=1;
				}
				if(mobilePhysicalControlsActive)
				{
					GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(margin,x,width,height)),gameOverButtonBlue,ScaleMode.StretchToFill,false);
				}
				else
				{
					GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(margin,x,width,height)),gameOverButtonWhite,ScaleMode.StretchToFill,false);
				}
			}
			else
			{
				if(MenuInputManager.downPressed || MenuInputManager.upPressed)
				{
					pausedOption=0;
				}
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(margin,x,width,height)),gameOverButtonWhite,ScaleMode.StretchToFill,false);
			}
			// A click, select while RESUME is highlighted, or the back input resumes play, but
			// never once quitting has begun, so the game cannot unpause during the scene load.
			if(GUI.Button(new Rect(margin,x,width,height),"RESUME GAME",GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE]) || (pausedOption==0 && selectPressed) || backPressed)
			{
				//the buttons are configured so that the Joystick Start (backPressed) resumes the game.
				if(!userHasQuitGame)
				{
					paused=false;
				}
			}
			x+=margin+height;
			GUI.DrawTexture(new Rect(margin,x,width,height),gameOverButtonBlack,ScaleMode.StretchToFill,false);
			if(pausedOption==1)
			{
				if(mobilePhysicalControlsActive)
				{
					GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(margin,x,width,height)),gameOverButtonBlue,ScaleMode.StretchToFill,false);
				}
				else
				{
					GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(margin,x,width,height)),gameOverButtonWhite,ScaleMode.StretchToFill,false);
				}
			}
			else
			{
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(margin,x,width,height)),gameOverButtonWhite,ScaleMode.StretchToFill,false);
			}
			// userHasQuitGame makes the quit run once, even if the button or select registers on
			// several GUI events.
			if(GUI.Button(new Rect(margin,x,width,height),"QUIT GAME",GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE]) || (pausedOption==1 && selectPressed))
			{
				if(!userHasQuitGame)
				{
					userHasQuitGame=true;
					LoadingTransitionManager.LoadLevel("rpg scene");
				}
			}
		}
		#endregion
		
		// End panel, shown once gameOverTimer has run out and until OK starts the final fade.
		// levelFinishedState is 1 after a boss kill and 2 after the player dies.
		if(startedGameOverFadeOut && !startedFinalFadeOut)
		{
			string lBuf=string.Empty;
			GUI.DrawTexture(ScreenFitter.getInstance().missionEndTitleRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().missionEndTitleRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
			GUI.DrawTexture(ScreenFitter.getInstance().missionEndScoreRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().missionEndScoreRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
			
			// Starts empty and is replaced by the OK rectangle of whichever layout is drawn. When
			// unlocks are listed, the OK button uses a separate rectangle to make room for them.
			Rect lOKRect=new Rect(0,0,0,0);
			
			if(ScoreKeeper.levelFinishedState==1)
			{
				//display earnings for completing a level
				if(showingShareOptions)
				{
					// Sharing moves through three states. A share button sets shareInProgress,
					// OnPostComplete moves that to shareComplete, and Cancel or OK return to
					// showingOptions. Back leaves the share view.
					switch(shareStatus)
					{
						case ShareStatus.showingOptions:
							GUI.Label(GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().missionEndTitleRect),"Share With:",GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
							
							GUI.Label(GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().missionEndScoreRect),"Facebook",GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
							if(GUI.Button(ScreenFitter.getInstance().missionEndScoreRect,string.Empty,GUIStyle.none))
							{
								Debug.Log("Button to share on Facebook clicked");
								shareStatus=ShareStatus.shareInProgress;
							}
							GUI.DrawTexture(ScreenFitter.getInstance().missionEndCoinsRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
							GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().missionEndCoinsRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
							GUI.Label(GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().missionEndCoinsRect),"Twitter",GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
							if(GUI.Button(ScreenFitter.getInstance().missionEndCoinsRect,string.Empty,GUIStyle.none))
							{
								Debug.Log("Button to share on Twitter clicked");
								shareStatus=ShareStatus.shareInProgress;
							}
							GUI.DrawTexture(ScreenFitter.getInstance().missionEndShareBackRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
							GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().missionEndShareBackRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
							GUI.Label(GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().missionEndShareBackRect),"Back",GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
							if(GUI.Button(ScreenFitter.getInstance().missionEndShareBackRect,string.Empty,GUIStyle.none))
							{
								showingShareOptions=false;
							}
							break;
						
						case ShareStatus.shareInProgress:
							GUI.DrawTexture(ScreenFitter.getInstance().cancelLikeButtonRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
							GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().cancelLikeButtonRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
							
							GUI.DrawTexture(ScreenFitter.getInstance().likeOrFollowStatusRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
							GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().likeOrFollowStatusRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
							GUI.Label(ScreenFitter.getInstance().likeOrFollowStatusRect,"Posting, please wait...",GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
							GUI.Label(ScreenFitter.getInstance().cancelLikeButtonRect,"Cancel",GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
							if(GUI.Button(ScreenFitter.getInstance().cancelLikeButtonRect,string.Empty,GUIStyle.none))
							{
								shareStatus=ShareStatus.showingOptions;
							}
							break;						
						
						case ShareStatus.shareComplete:
							GUI.DrawTexture(ScreenFitter.getInstance().cancelLikeButtonRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
							GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().cancelLikeButtonRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
							
							GUI.DrawTexture(ScreenFitter.getInstance().likeOrFollowStatusRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
							GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().likeOrFollowStatusRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
							GUI.Label(ScreenFitter.getInstance().likeOrFollowStatusRect,"Post Complete!",GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
							GUI.Label(ScreenFitter.getInstance().cancelLikeButtonRect,"OK",GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
							if(GUI.Button(ScreenFitter.getInstance().cancelLikeButtonRect,string.Empty,GUIStyle.none))
							{
								shareStatus=ShareStatus.showingOptions;
							}
							break;
					}
				}
				else
				{
					switch(ScoreKeeper.levelTheme)
					{
					case ScoreKeeper.THEME_FOREST:
						currentFBShareString="I just completed Forest Zone "; currentTwitterShareString="I just completed Forest Zone ";
						break;
					case ScoreKeeper.THEME_CITY:
						currentFBShareString="I just completed City Zone "; currentTwitterShareString="I just completed City Zone ";
						break;
					case ScoreKeeper.THEME_OCEAN:
						currentFBShareString="I just completed Ocean Zone "; currentTwitterShareString="I just completed Ocean Zone ";
						break;
					default:
						currentFBShareString=string.Empty; currentTwitterShareString=string.Empty;
						break;
					}
					currentFBShareString+=((ScoreKeeper.difficultyLevel+1)+", scoring "+ScoreKeeper.score+" with a grade ");
					currentTwitterShareString+=((ScoreKeeper.difficultyLevel+1)+", scoring "+ScoreKeeper.score+" with a grade ");
					
					GUI.Label(GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().missionEndTitleRect),"Mission Complete!",GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
					lBuf+="Score: "+ScoreKeeper.score;
					if(newHighScore)
					{
						lBuf+="\n(New High Score!)";
					}
					GUI.Label(ScreenFitter.getInstance().missionCompleteScoreCaptionRect,lBuf,GlobalStyles.getInstance().normalStyles[GlobalStyles.SPEECH_BUBBLE]);
					// The grade recorded for the mission picks both the medal and the letter. A
					// value outside E to A draws no medal and adds no letter.
					switch(ScoreKeeper.lastLevelGrade)
					{
						case (int)ScoreKeeper.Grade.E:
							currentFBShareString+="E"; currentTwitterShareString+="E";
							GUI.DrawTexture(ScreenFitter.getInstance().missionCompleteScoreMedalRect,eMedalTexture);
							break;
						case (int)ScoreKeeper.Grade.D:
							currentFBShareString+="D"; currentTwitterShareString+="D";
							GUI.DrawTexture(ScreenFitter.getInstance().missionCompleteScoreMedalRect,dMedalTexture);
							break;
						case (int)ScoreKeeper.Grade.C:
							currentFBShareString+="C"; currentTwitterShareString+="C";
							GUI.DrawTexture(ScreenFitter.getInstance().missionCompleteScoreMedalRect,cMedalTexture);
							break;
						case (int)ScoreKeeper.Grade.B:
							currentFBShareString+="B"; currentTwitterShareString+="B";
							GUI.DrawTexture(ScreenFitter.getInstance().missionCompleteScoreMedalRect,bMedalTexture);
							break;
						case (int)ScoreKeeper.Grade.A:
							currentFBShareString+="A"; currentTwitterShareString+="A";
							GUI.DrawTexture(ScreenFitter.getInstance().missionCompleteScoreMedalRect,aMedalTexture);
							break;
					}
					currentFBShareString+=" on Infinite City 2!\n\nhttps://studio.example/";
					currentTwitterShareString+=" on Infinite City 2!\n\nhttps://studio.example/";
					
					// Earnings are not banked yet, so the total shown is saved money plus this
					// mission's coins. OK does the actual transfer.
					lBuf="Coins earned: "+ScoreKeeper.moneyEarnedThisGame+"\n";
					lBuf+="Your Total Coins Now: "+(ShopSettings.getInstance().playerMoney+ScoreKeeper.moneyEarnedThisGame);
					GUI.DrawTexture(ScreenFitter.getInstance().missionEndCoinsRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
					GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().missionEndCoinsRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
					GUI.Label(ScreenFitter.getInstance().missionEndCoinsRect,lBuf,GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
					
					// Pending loot is listed item by item with quantities. It is kept only if OK
					// is pressed after a win.
					if(Inventory.pendingItems.Count==0)
					{
						lBuf="No Loot Found";
					}
					else
					{
						lBuf="Loot:";
						for(int i=0;i<Inventory.pendingItems.Count;i++)
						{
							lBuf+="\n"+Inventory.pendingItems[i].description+": "+Inventory.pendingItems[i].quantity;
						}
					}
					GUI.DrawTexture(ScreenFitter.getInstance().missionEndLootRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
					GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().missionEndLootRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
					GUI.Label(ScreenFitter.getInstance().missionEndLootRect,lBuf,GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
					
					// Lines are added for a newly opened mission and for area 1 or 2. If any line
					// exists, the unlock box is drawn and OK uses the with-unlocks rectangle.
					lBuf=string.Empty;
					//add more here if other things can be unlocked
					if(unlockedLevelNumber!=-1)
					{
						lBuf+="You unlocked "+ScoreKeeper.getLevelThemeAsString()+" mission "+(unlockedLevelNumber+1)+"!";
					}
					if(unlockedAreaNumber==1)	//1 is the City in Area numbers, 0 department store, 2 ocean
					{
						lBuf+="\nYou unlocked the City area!";
					}
					else if(unlockedAreaNumber==2)
					{
						lBuf+="\nYou unlocked the Ocean area!";
					}
					
					if(lBuf!=string.Empty)
					{
						
						GUI.DrawTexture(ScreenFitter.getInstance().missionEndUnlocksRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
						GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().missionEndUnlocksRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
						GUI.Label(ScreenFitter.getInstance().missionEndUnlocksRect,lBuf,GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
						
						lOKRect=ScreenFitter.getInstance().missionEndWithUnlocksOKRect;
					}
					else
					{
						lOKRect=ScreenFitter.getInstance().missionEndNoUnlocksOKRect;
					}
				}
			}
			else
			{
				// On a loss the panel still shows the coins earned, which OK banks, while the loot
				// message matches OK discarding pending items.
				GUI.Label(GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().missionEndTitleRect),"Mission Failed!",GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
				lBuf="Coins earned: "+ScoreKeeper.moneyEarnedThisGame+"\n";
				lBuf+="Your Total Coins Now: "+(ShopSettings.getInstance().playerMoney+ScoreKeeper.moneyEarnedThisGame);
				GUI.Label(ScreenFitter.getInstance().missionEndScoreRect,lBuf,GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
				
				lBuf="You were shot down and lost your loot!\nClear the mission to keep the loot!";
				GUI.DrawTexture(ScreenFitter.getInstance().missionEndCoinsRect,gameOverBGBlack,ScaleMode.StretchToFill,true);
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().missionEndCoinsRect),gameOverBGWhite,ScaleMode.StretchToFill,true);
				GUI.Label(ScreenFitter.getInstance().missionEndCoinsRect,lBuf,GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
				
				lOKRect=ScreenFitter.getInstance().missionFailedOKRect;
			}
			MenuInputManager.Update();
			// A click on the OK rectangle or the menu select input confirms.
			if(GUI.Button(lOKRect,string.Empty,GUIStyle.none) || MenuInputManager.selectPressed)
			{
				// startedFinalFadeOut makes the commit happen once. Coins are added to the saved
				// total and zeroed, loot is kept only for a win and cleared either way, and shop,
				// score and inventory data are saved before the other scene loads. The flag also
				// hides this panel on later GUI passes.
				if(!startedFinalFadeOut)
				{
					startedFinalFadeOut=true;
					//store money earned into the playerMoney variable and save
					ShopSettings.getInstance().playerMoney+=ScoreKeeper.moneyEarnedThisGame;
					ScoreKeeper.moneyEarnedThisGame=0;
					
					if(ScoreKeeper.levelFinishedState==1)
					{
						Inventory.AddPendingItemsToTotal();
					}
					Inventory.ClearPendingItems();
					
					clickSoundPlayer.audio.Play();
					
					ShopSettings.getInstance().save();
					ScoreKeeper.Save();
					Inventory.Save();
					
					LoadingTransitionManager.LoadLevel("rpg scene");
				}
			}
			GUI.DrawTexture(lOKRect,gameOverButtonBlack,ScaleMode.StretchToFill,true);
			if(mobilePhysicalControlsActive)
			{
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(lOKRect),gameOverButtonBlue,ScaleMode.StretchToFill,true);
			}
			else
			{
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(lOKRect),gameOverButtonWhite,ScaleMode.StretchToFill,true);
			}
			GUI.Label(GUIHelper.TextRectFromCaptionRect(lOKRect),"OK",GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
		}
		
		// The tip backdrop stays up while flashes remain and the timer is running, and the text
		// blinks with tipOn. The text is not drawn when a platform flag in PlatformSettings is
		// set.
		if(tipFlashesRemaining>0 && tipFlashTimer>0)
		{
			GUI.DrawTexture(new Rect(0,Screen.height*0.8f,Screen.width,Screen.height*0.2f),gameOverButtonBlack,ScaleMode.StretchToFill,true);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(0,Screen.height*0.8f,Screen.width,Screen.height*0.2f)),gameOverButtonWhite,ScaleMode.StretchToFill,true);
		}

		if (tipOn && !PlatformSettings.FOR_OUYA) //Note this is disabled on OUYA here.
		{
			GUI.Label(new Rect(0, (Screen.height*0.8f), Screen.width, (Screen.height*0.2f)), "Swipe To Move The Ship", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
		}

		LoadingTransitionManager.OnGUI();
	}
	
	/// <summary>
	/// Called with the result of a post. The state advances only if a share is still in progress,
	/// so a result that arrives after Cancel leaves the options showing.
	/// </summary>
	public void OnPostComplete(bool postResult)
	{
		if(shareStatus==ShareStatus.shareInProgress)
		{
			shareStatus=ShareStatus.shareComplete;
		}
	}
	
	/// <summary>
	/// Allocates the grid and the building pool from the theme's sizes and marks every cell empty
	/// with -1. It then creates every building inactive and runs one grid-line build per row, so
	/// all six rows are filled before play starts.
	/// </summary>
	private void doInitialGridBuild()
	{
		buildingGrid=new bool[BUILDING_GRID_WIDTH,BUILDING_GRID_HEIGHT];
		buildingGridIndices=new int[BUILDING_GRID_WIDTH,BUILDING_GRID_HEIGHT];
		buildingsAlive=new bool[MAX_BUILDINGS];
		buildings=new Building[MAX_BUILDINGS];
		
		for(int i=0;i<BUILDING_GRID_HEIGHT;i++)
		{
			for(int j=0;j<BUILDING_GRID_WIDTH;j++)
			{
				buildingGrid[j,i]=false;
				buildingGridIndices[j,i]=-1;
			}
		}
		
		System.Random random=new System.Random();
		for(int i=0;i<MAX_BUILDINGS;i++)
		{
			buildings[i]=new Building();
			
			// random.Next(5) gives 0 to 4, picking one of the prefabs Building0 to Building4 for
			// the city. Every other theme uses one fixed prefab.
			int thisGFXToSpawn=random.Next(5);
			switch(ScoreKeeper.levelTheme)
			{
				case ScoreKeeper.THEME_CITY:
					buildings[i].gameObject=Instantiate(Resources.Load("Building"+thisGFXToSpawn)) as GameObject;
					break;
				case ScoreKeeper.THEME_OCEAN:
					buildings[i].gameObject=Instantiate(Resources.Load("sea_level_buildings/OilRig0")) as GameObject;
					break;
				case ScoreKeeper.THEME_TUNDRA:
					buildings[i].gameObject=Instantiate(Resources.Load("tundra_level_buildings/Glacier0")) as GameObject;
					break;
				case ScoreKeeper.THEME_DESERT:
					buildings[i].gameObject=Instantiate(Resources.Load("desert_level_buildings/Pyramid0")) as GameObject;
					break;
				case ScoreKeeper.THEME_FOREST:
					buildings[i].gameObject=Instantiate(Resources.Load("ForestSky")) as GameObject;
					break;
			}
			// Buildings start inactive, because getNewBuildingIndex hands out only inactive ones.
			buildings[i].gameObject.SetActiveRecursively(false);
			buildingsAlive[i]=false;
		}
		
		for(int i=0;i<BUILDING_GRID_HEIGHT;i++)
		{
			buildBuildingGridLine();
		}
	}
	
	//build a grid line
	private void buildBuildingGridLine()
	{
		//first we need to move a row of GO's downwards, that row being whatever goes off the edge
		for(int r=BUILDING_GRID_HEIGHT-2;r>=0;r--)
		{
			// Rows are copied starting from the second-to-last and moving up, so each row is
			// copied before it is overwritten. Afterwards rows 0 and 1 hold the same indices until
			// row 0 is cleared below.
			for(int c=0;c<BUILDING_GRID_WIDTH;c++)
			{
				buildingGridIndices[c,r+1]=buildingGridIndices[c,r];
			}
		}
		
		for(int c=0;c<BUILDING_GRID_WIDTH;c++)
		{
			if(buildingGridIndices[c,0]!=-1)
			{
				//this should never happen
			}
			// Clearing row 0 leaves the shifted buildings only in row 1.
			buildingGridIndices[c,0]=-1;
		}
		
		for(int c=0;c<BUILDING_GRID_WIDTH;c++)
		{
			// Indices that have just reached the last row are switched off. That row counts as off
			// screen, so the visible grid spans the other five rows, and these buildings are free
			// to fill row 0 in this same call.
			if(buildingGridIndices[c,BUILDING_GRID_HEIGHT-1]!=-1)	//if buildings are on the last row that was something which went off the screen
			{
				buildings[buildingGridIndices[c,BUILDING_GRID_HEIGHT-1]].gameObject.SetActiveRecursively(false);
			}
		}
		
		//now decrement the y values of all other buildings
		for(int i=0;i<buildings.Length;i++)
		{
			// gridY is 0 when a building is placed at the top and drops by one for each line
			// built, so a building in row r has gridY -r. Update multiplies it by the 6.5-unit
			// spacing.
			if(buildings[i].gameObject.active)
			{
				buildings[i].gridY--;
			}
		}
		
		//now go through the items on the 0th row and if there are empty slots fill them
		System.Random buildingRandom=new System.Random();
		for(int c=0;c<BUILDING_GRID_WIDTH;c++)
		{
			// Each empty top cell gets an inactive building if one exists. If none is free, the
			// cell stays -1 and is shifted down empty.
			if(buildingGridIndices[c,0]==-1)	//empty spot at the very top
			{
				int buildingIndex=getNewBuildingIndex();
				if(buildingIndex!=-1)
				{
					buildings[buildingIndex].gridY=0;
					buildingGridIndices[c,0]=buildingIndex;
					// Height is drawn uniformly between the theme's minimum and maximum: 1 to 2 in
					// the city, a fixed 3 in the desert.
					buildings[buildingIndex].height=MIN_BUILDING_HEIGHT+(float)buildingRandom.NextDouble()*(MAX_BUILDING_HEIGHT-MIN_BUILDING_HEIGHT);
					// Each column sits one road width into its 6.5-unit block, so columns 0, 1 and
					// 2 are at 0.5, 7 and 13.5.
					buildings[buildingIndex].x=c*(BUILDING_ROAD_WIDTH+BUILDING_BLOCK_SIZE)+BUILDING_ROAD_WIDTH;
					buildings[buildingIndex].generateDisplayOffsets();
					// This placement lasts only until the next unpaused Update, which recomputes
					// every active building's position from gridY and the scroll offset.
					buildings[buildingIndex].gameObject.transform.position=new Vector3(c*(BUILDING_ROAD_WIDTH+BUILDING_BLOCK_SIZE)+BUILDING_ROAD_WIDTH+buildings[buildingIndex].displayXOffset,buildings[buildingIndex].gridY+buildings[buildingIndex].displayYOffset,50);
				}
			}
		}
	}
	
	/// <summary>
	/// Activates the first inactive building and returns its index, or returns -1 when every
	/// building is in use.
	/// </summary>
	private int getNewBuildingIndex()
	{
		//find an inactive building and activate it
		for(int i=0;i<buildings.Length;i++)
		{
			if(!buildings[i].gameObject.active)
			{
				buildings[i].gameObject.SetActiveRecursively(true);
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Creates a new explosion object from its prefab on every call, with no pooling.
	/// DestroyGameObject below destroys any object passed to it.
	/// </summary>
	public static GameObject MakeExplosion()
	{
		return Instantiate(Resources.Load("Explosion2D")) as GameObject;
	}
	
	public static void DestroyGameObject(GameObject toDestroy)
	{
		Destroy(toDestroy);
	}
	
	/// <summary>
	/// Returns a graphics object for an enemy type, reusing an inactive one of that type before
	/// creating more. Each object handed out is moved to (1000,1000,1000), away from the field,
	/// until it is positioned.
	/// </summary>
	private GameObject allocateEnemyShipGFX(int type)
	{
		for(int i=0;i<enemyShipGFXCounts[type];i++)
		{
			if(!enemyShipGFX[type,i].active)
			{
				enemyShipGFX[type,i].active=true;
				enemyShipGFX[type,i].transform.position=new Vector3(1000,1000,1000);
				return enemyShipGFX[type,i];
			}
		}
		// A type holds at most 99 objects, one fewer than its row. Types 0 to 4 use theme-specific
		// prefabs; other types, and the tundra and desert themes, use the generic enemy prefab.
		if(enemyShipGFXCounts[type]<(MAX_ENEMY_SHIPS-1))
		{
			if(USE_SIMPLE_SHIPS)
			{
				switch(type)
				{
				case 0:
					enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("SimpleShip")) as GameObject;
					break;
				case 1:
					enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("SimpleShip")) as GameObject;
					break;
				case 2:
					enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("SimpleShip")) as GameObject;
					break;
				case 3:
					enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("SimpleShip")) as GameObject;
					break;
				case 4:
					enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("SimpleShip")) as GameObject;
					break;
				default:
					enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("SimpleShip")) as GameObject;
					break;
				}
			}
			else
			{
				string shipPrefabFolder=string.Empty;
				switch(ScoreKeeper.levelTheme)
				{
					case ScoreKeeper.THEME_CITY:
						//graphics from the Release version which were working, replaced by the Mobile versions which are prettier
						shipPrefabFolder="city_level_ships_mobile/";
						switch(type)
						{
						case 0:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Tie_Inspired")) as GameObject;
							break;
						case 1:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Four_Engine")) as GameObject;
							break;
						case 2:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"ww2_inspired")) as GameObject;
							break;
						case 3:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Fifties_Car")) as GameObject;
							break;
						case 4:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Evil_Ring")) as GameObject;
							break;
						default:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("Enemy Ship Prefab")) as GameObject;
							break;
						}
						break;
					case ScoreKeeper.THEME_OCEAN:
						//graphics from the Release version which were working, replaced by the Mobile versions which are PROBABLY prettier
						shipPrefabFolder="sea_level_ships_mobile/";
						switch(type)
						{
						case 0:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Sea_Transport")) as GameObject;
							break;
						case 1:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Eyeball")) as GameObject;
							break;
						case 2:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Sea_Big_Wing")) as GameObject;
							break;
						case 3:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Player Trident")) as GameObject;
							break;
						case 4:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Toothy_Wolf")) as GameObject;
							break;
						default:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("Enemy Ship Prefab")) as GameObject;
							break;
						}
						break;
					case ScoreKeeper.THEME_TUNDRA:
						shipPrefabFolder="tundra_level_ships/";
						enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("Enemy Ship Prefab")) as GameObject;
						break;
					case ScoreKeeper.THEME_DESERT:
						shipPrefabFolder="desert_level_ships/";
						enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("Enemy Ship Prefab")) as GameObject;
						break;
					case ScoreKeeper.THEME_FOREST:
						//graphics from the Release version which were working, replaced by the Mobile versions which are PROBABLY prettier
						shipPrefabFolder="forest_level_ships_mobile/";
						switch(type)
						{
						case 0:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Forest_Double_Header")) as GameObject;
							break;
						case 1:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Enemy Insect")) as GameObject;
							break;
						case 2:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Enemy Pterodactyl")) as GameObject;
							break;
						case 3:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Forest_Asym_BG")) as GameObject;
							break;
						case 4:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load(shipPrefabFolder+"Forest_Big_Gun")) as GameObject;
							break;
						default:
							enemyShipGFX[type,enemyShipGFXCounts[type]]=Instantiate(Resources.Load("Enemy Ship Prefab")) as GameObject;
							break;
						}
						break;
				}
			}
			enemyShipGFXCounts[type]++;
		}
		// After a creation, the new object at the end of the row is returned. When the row is at
		// its limit, nothing is created and the last object in the row is returned.
		enemyShipGFX[type,enemyShipGFXCounts[type]-1].transform.position=new Vector3(1000,1000,1000);
		return enemyShipGFX[type,enemyShipGFXCounts[type]-1];
	}
	
	/// <summary>
	/// Reuses the first dead ship, or creates one while fewer than 99 exist. Either way the ship is
	/// re-initialised at (0,0), given a graphics object of the requested type, recoloured and
	/// tagged with the type. Returns null when 99 ships exist and all are alive, so callers must
	/// check for null.
	/// </summary>
	public EnemyShip allocateEnemyShip(int type)
	{
		for(int i=0;i<totalEnemyShips;i++)
		{
			if(!enemyShips[i].alive)
			{
				enemyShips[i].init();
				enemyShips[i].x=0;
				enemyShips[i].y=0;
				EnemyShip ship=enemyShips[i];
				ship.setGameObject(allocateEnemyShipGFX(type));
				ship.resetColor();
				ship.type=type;
				return ship;
			}
		}
		if(totalEnemyShips<(MAX_ENEMY_SHIPS-1))
		{
			enemyShips[totalEnemyShips]=new EnemyShip();
			enemyShips[totalEnemyShips].init();
			enemyShips[totalEnemyShips].x=0;
			enemyShips[totalEnemyShips].y=0;
			EnemyShip ship=enemyShips[totalEnemyShips];
			ship.setGameObject(allocateEnemyShipGFX(type));
			ship.resetColor();
			totalEnemyShips++;
			ship.type=type;
			return ship;
		}
		
		return null;
	}
	/// <summary>
	/// Advances the mission one frame using wall-clock ticks. While paused only the clock moves, so
	/// resuming does not cause a large step. The order within a frame matters: bucket totals are
	/// cleared, then the player, bullets and ships are moved and rehashed, then collisions are
	/// tested against those fresh buckets, then deaths free slots and drop pickups, and finally
	/// pickups move and are collected.
	/// </summary>
	void Update()
	{
		//determine time elapsed
		long currentTime=System.DateTime.Now.Ticks;
		
		// The delta is clamped to [minTicks, maxTicks]. A 2-second stall gives 20,000,000 ticks,
		// cut to 1,000,000, and a clock moved backwards gives a negative delta, raised to zero.
		long used=currentTime-lastTime;
		lastTime=currentTime;
		if(used>maxTicks)
		{
			used=maxTicks;
		}
		if(used<minTicks)
		{
			used=minTicks;
		}
		
		//CONTENT STARTS HERE
		
		if(!paused)
		{
			bool firedThisFrame=false;
			bool enemyShotThisFrame=false;
			
			// Tip blinking. Starting on, with five flashes of one second each, the text is on,
			// off, on, off, on, off for a second each and then stays off. The backdrop drawn in
			// OnGUI lasts for the first five seconds.
			if(tipFlashTimer>0)
			{
				tipFlashTimer-=used;
				if(tipFlashTimer<=0)
				{
					if(tipFlashesRemaining>0)
					{
						tipFlashTimer=tipFlashDuration;
						tipOn=!tipOn;
						tipFlashesRemaining--;
					}
					else
					{
						tipFlashTimer=0;
						tipFlashesRemaining=0;
						tipOn=false;
					}
				}
			}
			
			int i=0;
			
			// Buckets are rebuilt from scratch every frame. Only the counts are reset, and any
			// stale entries beyond them are ignored.
			for(i=0;i<BaseShip.MAX_HASH_BUCKETS;i++)
			{
				enemyShipHashBucketTotals[i]=0;
				playerBulletHashBucketTotals[i]=0;
				enemyBulletHashBucketTotals[i]=0;
			}
			
			
			bool addedEnemyBullets=false;
			
			// Scrolls the grid. At 10 units per second the offset passes -6.5 after 0.65 seconds;
			// one row's worth is then added back, keeping any remainder, and a new top line is
			// built.
			buildingGridYOffset-=buildingGridYSpeed*used;
			
			for(i=0;i<totalRisingReadouts;i++)
			{
				risingReadouts[i].update(used);
			}
			
			//Update the BG Plane negative Y direction
			bgPlaneManager.Update(used);
			
			if(buildingGridYOffset<-1*(BUILDING_BLOCK_SIZE+BUILDING_ROAD_WIDTH))
			{
				buildingGridYOffset-=-1*(BUILDING_BLOCK_SIZE+BUILDING_ROAD_WIDTH);
				
				//reconfigure a grid line
				buildBuildingGridLine();
			}
			
			for(i=0;i<buildings.Length;i++)
			{
				if(buildings[i].gameObject.active)
				{
					// A building's y is its grid row times 6.5, minus the road width, plus the
					// scroll offset, the master y of 17 and its display offset. Its z is 13 minus
					// its height, so a forest building 13 high sits at z 0.
					buildings[i].gameObject.transform.position=new Vector3(buildings[i].x+buildingGridMasterX+buildings[i].displayXOffset,
						buildings[i].gridY*(BUILDING_ROAD_WIDTH+BUILDING_BLOCK_SIZE)-BUILDING_ROAD_WIDTH+buildingGridYOffset+buildingGridMasterY+buildings[i].displayYOffset,13-buildings[i].height);
				}
			}
			
			//control the player's ship
			if(Input.GetAxis("Win Joy A Horizontal")>0.3 || Input.GetAxis("Win Joy D Horizontal")>0 || Input.GetAxis("Horizontal")>0)
			{
				// Keyboard, d-pad, or an analog stick pushed past 0.3 sets exactly one of right
				// and left. Any such input also marks physical controls as active, which hides the
				// pause button and stops touch autofire.
				rightPressed=true;
				leftPressed=false;
				mobilePhysicalControlsActive=true;
			}
			else if(Input.GetAxis("Win Joy A Horizontal")<-0.3 ||Input.GetAxis("Win Joy D Horizontal")<0 || Input.GetAxis("Horizontal")<0)
			{
				rightPressed=false;
				leftPressed=true;
				mobilePhysicalControlsActive=true;
			}
			else
			{
				rightPressed=false;
				leftPressed=false;
			}
			
			// Here the analog stick's vertical axis counts up as negative, while the d-pad and
			// Vertical axes count up as positive.
			if(Input.GetAxis("Win Joy A Vertical")<-0.3 || Input.GetAxis("Win Joy D Vertical")>0 || Input.GetAxis("Vertical")>0)
			{
				upPressed=true;
				downPressed=false;
				mobilePhysicalControlsActive=true;
			}
			else if(Input.GetAxis("Win Joy A Vertical")>0.3 || Input.GetAxis("Win Joy D Vertical")<0 || Input.GetAxis("Vertical")<0)
			{
				upPressed=false;
				downPressed=true;
				mobilePhysicalControlsActive=true;
			}
			else
			{
				upPressed=false;
				downPressed=false;
			}
			
			// Space counts only on the frame it is pressed, while the other inputs count for as
			// long as they are held.
			if(Input.GetButton("Fire1") || Input.GetAxis("Win Joy A Button")>0 || Input.GetAxis("Mac OS X Keyboard Fire")>0 || Input.GetKeyDown("space"))
			{
				firePressed=true;
				mobilePhysicalControlsActive=true;
			}
			else
			{
				firePressed=false;
			}
			
			// Any of these inputs toggles pause on every frame it is held, clears menu input and
			// resets the highlight to RESUME. Unpausing from the menu happens in OnGUI, because
			// this code does not run while paused.
			if(Input.GetKey(KeyCode.Return)||
				Input.GetAxis("Pause")>0 ||
				Input.GetButton("Fire3") || Input.GetButton("Win Joy Start"))
			{
				paused=!paused;
				MenuInputManager.ClearStatus();
				pausedOption=0;
			}
			
			// Pointer movement switches back to touch control and moves the ship by the change in
			// field position since the last reading, not to an absolute point.
			if(Input.GetAxis("Mouse X")!=0 || (Input.GetAxis("Mouse Y")!=0 && !PlatformSettings.FOR_OUYA))
			{
				updateTouchMousePosition();
				if(((touchMovementCurrentX-touchMovementLastX)!=0 ||
					(touchMovementCurrentY-touchMovementLastY)!=0))
				{
					mobilePhysicalControlsActive=false;
				}
				
				float newTouchMovementX=(touchMovementCurrentX-touchMovementLastX);
				float newTouchMovementY=(touchMovementCurrentY-touchMovementLastY);
				
				//if the touchMovement is 0, player is at the very right or left, so force into them
				if(newTouchMovementX==0 && touchMovementCurrentX>395)
				{
					// When an axis did not change but the pointer is past an edge of the field (x
					// above 395 or below 5, y above 295 or below 5), the ship keeps moving that
					// way at full speed for the frame.
					newTouchMovementX=playerShip.getSpeedAsFloat()*used;
				}
				else if(newTouchMovementX==0 && touchMovementCurrentX<5)
				{
					newTouchMovementX=-(playerShip.getSpeedAsFloat()*used);
				}
				
				if(newTouchMovementY==0 && touchMovementCurrentY>295)
				{
					newTouchMovementY=playerShip.getSpeedAsFloat()*used;
				}
				else if( newTouchMovementY==0 && touchMovementCurrentY<5)
				{
					newTouchMovementY=-(playerShip.getSpeedAsFloat()*used);
				}
				
				playerShip.updateTouchPosition(newTouchMovementX,newTouchMovementY);
				
				touchMovementLastX=touchMovementCurrentX;
				touchMovementLastY=touchMovementCurrentY;
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				debugPrint("Detected a mouse-up, mouse x = "+Input.mousePosition.x+", mouse y = "+Input.mousePosition.y+", Screen Height - mouse y = "+(Screen.height-Input.mousePosition.y)+
					", pause button x = "+ScreenFitter.getInstance().invisiblePauseButtonX+", pause button y = "+ScreenFitter.getInstance().invisiblePauseButtonY+", pause button width = "+
					ScreenFitter.getInstance().invisiblePauseButtonWidth+", pause button height = "+ScreenFitter.getInstance().invisiblePauseButtonHeight);
				// A mouse-up inside the invisible pause rectangle pauses the game. The y test
				// flips the mouse position into GUI space, where y grows downward, to match the
				// rectangle.
				if((Screen.height-Input.mousePosition.y)>(ScreenFitter.getInstance().invisiblePauseButtonY)
					&& (Screen.height-Input.mousePosition.y)<(ScreenFitter.getInstance().invisiblePauseButtonY+ScreenFitter.getInstance().invisiblePauseButtonHeight)
					&& Input.mousePosition.x>(ScreenFitter.getInstance().invisiblePauseButtonX)
					&& Input.mousePosition.x<(ScreenFitter.getInstance().invisiblePauseButtonX+ScreenFitter.getInstance().invisiblePauseButtonWidth) && !paused
					)
				{
					MenuInputManager.ClearStatus();
					paused=true;
				}
			}
			
			//move the ship
			if(!gameOver)
			{
				// Before game over the ship steers and moves. Afterwards gameOverTimer counts
				// down, and when it runs out the end panel starts and the win or loss sound plays,
				// once.
				playerShip.updateDirection();
				playerShip.updatePosition((float)used);
			}
			else
			{
				gameOverTimer-=used;
				if(gameOverTimer<=0 && !startedGameOverFadeOut)
				{
					startedGameOverFadeOut=true;
					if(ScoreKeeper.levelFinishedState==1)
					{
						//WON, play "Level Complete" sound
						levelCompletePlayer.audio.Play();
					}
					else
					{
						//LOST, play "Level Failed" Sound
						levelFailedPlayer.audio.Play();
					}
				}
			}
			playerShipGFX.transform.position=new Vector3(playerShip.getUnityX(),playerShip.getUnityY(),0);
			
			// The player's corner hashes are refreshed each frame, but the player is not put in
			// any bucket. It is tested against the buckets its four corners fall in.
			playerShip.updateHashes();
			
			//update player bullet logic
			for(i=0;i<totalPlayerBullets;i++)
			{
				if(playerBullets[i].alive)
				{
					playerBullets[i].updatePosition((float)used);
					playerBullets[i].updateHashes();
					
					// A live bullet is added once for each corner hash, so it appears in every
					// bucket its corners touch, with at most four entries.
					playerBulletHashBuckets[playerBullets[i].topLeftHash,playerBulletHashBucketTotals[playerBullets[i].topLeftHash]]=playerBullets[i];
					playerBulletHashBucketTotals[playerBullets[i].topLeftHash]++;
					
					playerBulletHashBuckets[playerBullets[i].topRightHash,playerBulletHashBucketTotals[playerBullets[i].topRightHash]]=playerBullets[i];
					playerBulletHashBucketTotals[playerBullets[i].topRightHash]++;
					
					playerBulletHashBuckets[playerBullets[i].bottomLeftHash,playerBulletHashBucketTotals[playerBullets[i].bottomLeftHash]]=playerBullets[i];
					playerBulletHashBucketTotals[playerBullets[i].bottomLeftHash]++;
					
					playerBulletHashBuckets[playerBullets[i].bottomRightHash,playerBulletHashBucketTotals[playerBullets[i].bottomRightHash]]=playerBullets[i];
					playerBulletHashBucketTotals[playerBullets[i].bottomRightHash]++;
					
					playerBulletGFX[i].transform.position=new Vector3(playerBullets[i].getUnityX(),playerBullets[i].getUnityY(),0);
				}
				else
				{
					// A dead bullet's graphics are hidden again every frame until its slot is
					// reused.
					playerBulletGFX[i].SetActiveRecursively(false);
				}
			}
			
			//update enemy bullet logic
			for(i=0;i<totalEnemyBullets;i++)
			{
				if(enemyBullets[i].alive)
				{
					enemyBullets[i].updatePosition((float)used);
					enemyBulletGFX[i].transform.position=new Vector3(enemyBullets[i].getUnityX(),enemyBullets[i].getUnityY(),0);
					enemyBullets[i].updateHashes();
					
					enemyBulletHashBuckets[enemyBullets[i].topLeftHash,enemyBulletHashBucketTotals[enemyBullets[i].topLeftHash]]=enemyBullets[i];
					enemyBulletHashBucketTotals[enemyBullets[i].topLeftHash]++;
					
					enemyBulletHashBuckets[enemyBullets[i].topRightHash,enemyBulletHashBucketTotals[enemyBullets[i].topRightHash]]=enemyBullets[i];
					enemyBulletHashBucketTotals[enemyBullets[i].topRightHash]++;
					
					enemyBulletHashBuckets[enemyBullets[i].bottomLeftHash,enemyBulletHashBucketTotals[enemyBullets[i].bottomLeftHash]]=enemyBullets[i];
					enemyBulletHashBucketTotals[enemyBullets[i].bottomLeftHash]++;
					
					enemyBulletHashBuckets[enemyBullets[i].bottomRightHash,enemyBulletHashBucketTotals[enemyBullets[i].bottomRightHash]]=enemyBullets[i];
					enemyBulletHashBucketTotals[enemyBullets[i].bottomRightHash]++;
				}
			}
			
			//check player-enemy bullet collision
			bool playerHitThisFrame=false;
			// Every enemy bullet touching the player is spent, but however many touch in one
			// frame, the player takes a single hit. A hit needs the player alive, so none land
			// after death.
			for(i=0;i<enemyBulletHashBucketTotals[playerShip.topLeftHash];i++)
			{
				if(enemyBulletHashBuckets[playerShip.topLeftHash,i].hitTest(playerShip) && playerShip.alive)
				{
					enemyBulletHashBuckets[playerShip.topLeftHash,i].health=0;	//bullet is spent on hit
					playerHitThisFrame=true;
				}
			}
			for(i=0;i<enemyBulletHashBucketTotals[playerShip.topRightHash];i++)
			{
				if(enemyBulletHashBuckets[playerShip.topRightHash,i].hitTest(playerShip) && playerShip.alive)
				{
					enemyBulletHashBuckets[playerShip.topRightHash,i].health=0;	//bullet is spent on hit
					playerHitThisFrame=true;
				}
			}
			for(i=0;i<enemyBulletHashBucketTotals[playerShip.bottomLeftHash];i++)
			{
				if(enemyBulletHashBuckets[playerShip.bottomLeftHash,i].hitTest(playerShip) && playerShip.alive)
				{
					enemyBulletHashBuckets[playerShip.bottomLeftHash,i].health=0;	//bullet is spent on hit
					playerHitThisFrame=true;
				}
			}
			for(i=0;i<enemyBulletHashBucketTotals[playerShip.bottomRightHash];i++)
			{
				if(enemyBulletHashBuckets[playerShip.bottomRightHash,i].hitTest(playerShip) && playerShip.alive)
				{
					enemyBulletHashBuckets[playerShip.bottomRightHash,i].health=0;	//bullet is spent on hit
					playerHitThisFrame=true;
				}
			}
			
			if(playerHitThisFrame)
			{
				if(!gameOver)
				{
					takenOneHit=true;
					playerShip.takeHit();
				}
				// Death path: grade E is recorded and the music stops. gameOver, a one-second
				// timer and levelFinishedState 2 then hand control to the end panel.
				if(playerShip.health<=0)
				{
					playerShip.alive=false;
					ScoreKeeper.setGradeForLevel(ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel,(int)ScoreKeeper.Grade.E);
					mainThemePlayer.audio.Stop();
					
					gameOver=true;
					MenuInputManager.ClearStatus();
					MenuInputManager.Update();
					noUse=MenuInputManager.selectPressed;
					gameOverTimer=GAME_OVER_TIME;
					ScoreKeeper.levelFinishedState=2;
					playerShipGFX.SetActiveRecursively(false);
					//create exposions around dead/spent bullets and ships
					explosionManager.createExplosion(playerShip.getUnityX(),playerShip.getUnityY());
				}
				
			}
			
			//fire player bullets
			bulletTimer+=used;
			// In touch mode, meaning physical controls are not active and no platform flag in
			// PlatformSettings is set, the ship fires automatically; otherwise a fire input must
			// be held.
			if(bulletTimer>bulletInterval && !gameOver)
			{
				//Mac Joy A Button for gamepads that use that in their default config on Mac
				if(Input.GetAxis("Fire1")>0 || Input.GetAxis("Fire2")>0 || Input.GetAxis("Fire3")>0 || Input.GetAxis("Mac OS X Keyboard Fire")>0 || Input.GetAxis("Mac Joy A Button")>0 ||
					(!mobilePhysicalControlsActive && !PlatformSettings.FOR_OUYA))
				{
					// weaponLevel 0 to 3 fires 1 to 4 bullets. Slots come from the freed stack
					// first, or else the pool grows by one. A reused slot's graphics are switched
					// off before being turned back on below.
					for(i=0;i<playerShip.weaponLevel+1;i++)
					{
						int newBulletIndex;
						if(totalFreePlayerBulletIndices>0)
						{
							newBulletIndex=freePlayerBulletIndices[totalFreePlayerBulletIndices-1];
							playerBulletGFX[newBulletIndex].SetActiveRecursively(false);
							totalFreePlayerBulletIndices--;
						}
						else
						{
							newBulletIndex=totalPlayerBullets;
							playerBullets[newBulletIndex]=new Bullet();
							playerBulletGFX[newBulletIndex]=Instantiate(Resources.Load("Player Bullet")) as GameObject;
							totalPlayerBullets++;
						}
						playerBullets[newBulletIndex].init();
						
						// Bullet layouts relative to the ship. Level 0 fires one shot at the
						// centre, 10 above the ship; level 1 fires two at x-10 and x+10; level 2
						// fires three at x-15, at the centre 15 above, and at x+15; level 3 fires
						// four at x-15, x-10, x+10 and x+15. The outer shots at levels 2 and 3 are
						// turned by pi/10 (18 degrees), in opposite directions.
						if(playerShip.weaponLevel==0)
						{
							playerBullets[newBulletIndex].x=playerShip.x;
							playerBullets[newBulletIndex].y=playerShip.y+10;
						}
						else if(playerShip.weaponLevel==1)
						{
							if(i==0)
							{
								playerBullets[newBulletIndex].x=playerShip.x-10;
								playerBullets[newBulletIndex].y=playerShip.y+10;
							}
							else
							{
								playerBullets[newBulletIndex].x=playerShip.x+10;
								playerBullets[newBulletIndex].y=playerShip.y+10;
							}
						}
						else if(playerShip.weaponLevel==2)
						{
							if(i==0)
							{
								playerBullets[newBulletIndex].x=playerShip.x-15;
								playerBullets[newBulletIndex].y=playerShip.y+10;
								playerBullets[newBulletIndex].direction+=Mathf.PI/10.0f;
							}
							else if(i==1)
							{
								playerBullets[newBulletIndex].x=playerShip.x;
								playerBullets[newBulletIndex].y=playerShip.y+15;
							}
							else if(i==2)
							{
								playerBullets[newBulletIndex].x=playerShip.x+15;
								playerBullets[newBulletIndex].y=playerShip.y+10;
								playerBullets[newBulletIndex].direction-=Mathf.PI/10.0f;
							}
						}
						else if(playerShip.weaponLevel==3)
						{
							if(i==0)
							{
								playerBullets[newBulletIndex].x=playerShip.x-15;
								playerBullets[newBulletIndex].y=playerShip.y+10;
								playerBullets[newBulletIndex].direction+=Mathf.PI/10.0f;
							}
							else if(i==1)
							{
								playerBullets[newBulletIndex].x=playerShip.x-10;
								playerBullets[newBulletIndex].y=playerShip.y+10;
							}
							else if(i==2)
							{
								playerBullets[newBulletIndex].x=playerShip.x+10;
								playerBullets[newBulletIndex].y=playerShip.y+10;
							}
							else if(i==3)
							{
								playerBullets[newBulletIndex].x=playerShip.x+15;
								playerBullets[newBulletIndex].y=playerShip.y+10;
								playerBullets[newBulletIndex].direction-=Mathf.PI/10.0f;
							}
						}
						
						playerBulletGFX[newBulletIndex].active=true;
						playerBulletGFX[newBulletIndex].transform.position=new Vector3(playerBullets[newBulletIndex].getUnityX(),playerBullets[newBulletIndex].getUnityY(),0);
					}
					firedThisFrame=true;
					playerBulletClipPlayer.audio.Play();
					// The timer keeps only the remainder below one interval, so a long frame fires
					// one volley, not several. With 1,600,000 ticks stored and a 750,000 interval,
					// it drops to 100,000.
					while(bulletTimer>=bulletInterval)
					{
						bulletTimer-=bulletInterval;
					}
				}
			}
			
			System.Random random=new System.Random();
			
			//hold the enemy waves back for a while at the start
			if(delayBeforeEnemyStartTimer<delayBeforeEnemyStart)
			{
				// Waves are held back for the first five seconds of unpaused play. After that the
				// wave manager runs until game over.
				delayBeforeEnemyStartTimer+=used;
			}
			else if(!gameOver)
			{
				waveManager.update(used);
			}
			
			//update enemy ship logic
			EnemyShip bossShip=null;
			for(i=0;i<totalEnemyShips;i++)
			{
				// The boss is recorded whether or not it is alive, and if there are several
				// bosses, the last one in the pool is used.
				if(enemyShips[i].getBossStatus())
				{
					bossShip=enemyShips[i];
				}
				if(enemyShips[i].alive && enemyShips[i].health>0)
				{
					enemyShips[i].updateBullets(used);
					
					// Bullet release. A custom ship fires every pending instruction, each placed
					// at an offset from a point 10 below the ship and either aimed at the player
					// or sent along a fixed direction. A legacy ship fires one coin bullet aimed
					// at the player. Coin bullets are listed on their ship so they turn into small
					// coins when it dies.
					if(enemyShips[i].bulletReleasePending && enemyShips[i].alive)
					{
						addedEnemyBullets=true;
						//one type
						if(enemyShips[i].bulletTimerType==EnemyShip.CUSTOM)
						{
							debugPrint("Num bullets pending = "+enemyShips[i].numBulletsPending);
							for(int j=0;j<enemyShips[i].numBulletsPending;j++)
							{
								// convertToCoin picks the small graphic, and other bullets use the
								// large one.
								int newEnemyBulletIndex=allocateEnemyBulletIndex(enemyShips[i].pendingBulletInstructions[j].convertToCoin);
								enemyBullets[newEnemyBulletIndex].x=(enemyShips[i].x+enemyShips[i].pendingBulletInstructions[j].xOffset);
								enemyBullets[newEnemyBulletIndex].y=(enemyShips[i].y-10+enemyShips[i].pendingBulletInstructions[j].yOffset);
								if(enemyShips[i].pendingBulletInstructions[j].aimAtPlayer)
								{
									enemyBullets[newEnemyBulletIndex].setTarget(playerShip.x,playerShip.y,enemyShips[i].pendingBulletInstructions[j].direction);
								}
								else
								{
									enemyBullets[newEnemyBulletIndex].setDirection(enemyShips[i].pendingBulletInstructions[j].direction);
								}
								
								if(enemyShips[i].pendingBulletInstructions[j].convertToCoin)
								{
									//these bullets turn into coins when the ship dies
									enemyShips[i].addBulletToList(enemyBullets[newEnemyBulletIndex]);
								}
				
								enemyBulletGFX[newEnemyBulletIndex].transform.position=new Vector3(enemyBullets[newEnemyBulletIndex].getUnityX(),enemyBullets[newEnemyBulletIndex].getUnityY(),0);
							}
							enemyShips[i].numBulletsPending=0;
						}
						else		//legacy timer type, bullet always a coin, always forward
						{
							int newEnemyBulletIndex=allocateEnemyBulletIndex(true);
							enemyBullets[newEnemyBulletIndex].x=enemyShips[i].x;
							enemyBullets[newEnemyBulletIndex].y=(enemyShips[i].y-10);
							enemyBullets[newEnemyBulletIndex].setTarget(playerShip.x,playerShip.y,0);
							enemyShips[i].addBulletToList(enemyBullets[newEnemyBulletIndex]);
							enemyBulletGFX[newEnemyBulletIndex].transform.position=new Vector3(enemyBullets[newEnemyBulletIndex].getUnityX(),enemyBullets[newEnemyBulletIndex].getUnityY(),0);
						}
						enemyShips[i].bulletReleasePending=false;
					}
					
					//update hashes
					enemyShips[i].updateHashes();
					
					// Only live ships with health above zero are bucketed, so a dying ship can no
					// longer be hit through the buckets or touch the player.
					enemyShipHashBuckets[enemyShips[i].topLeftHash,enemyShipHashBucketTotals[enemyShips[i].topLeftHash]]=enemyShips[i];
					enemyShipHashBucketTotals[enemyShips[i].topLeftHash]++;
					
					enemyShipHashBuckets[enemyShips[i].topRightHash,enemyShipHashBucketTotals[enemyShips[i].topRightHash]]=enemyShips[i];
					enemyShipHashBucketTotals[enemyShips[i].topRightHash]++;
					
					enemyShipHashBuckets[enemyShips[i].bottomLeftHash,enemyShipHashBucketTotals[enemyShips[i].bottomLeftHash]]=enemyShips[i];
					enemyShipHashBucketTotals[enemyShips[i].bottomLeftHash]++;
					
					enemyShipHashBuckets[enemyShips[i].bottomRightHash,enemyShipHashBucketTotals[enemyShips[i].bottomRightHash]]=enemyShips[i];
					enemyShipHashBucketTotals[enemyShips[i].bottomRightHash]++;
				}
			}
			
			//check player-enemy ship collision
			bool enemyShipHitOnPlayer=false;
			// Contact with ships hits the player at most once per frame and does not damage the
			// ships.
			if(playerShip.alive)
			{
				for(i=0;i<enemyShipHashBucketTotals[playerShip.topLeftHash];i++)
				{
					if(enemyShipHashBuckets[playerShip.topLeftHash,i].hitTest(playerShip))
					{
						enemyShipHitOnPlayer=true;
					}
				}
				for(i=0;i<enemyShipHashBucketTotals[playerShip.topRightHash];i++)
				{
					if(enemyShipHashBuckets[playerShip.topRightHash,i].hitTest(playerShip))
					{
						enemyShipHitOnPlayer=true;
					}
				}
				for(i=0;i<enemyShipHashBucketTotals[playerShip.bottomLeftHash];i++)
				{
					if(enemyShipHashBuckets[playerShip.bottomLeftHash,i].hitTest(playerShip))
					{
						enemyShipHitOnPlayer=true;
					}
				}
				for(i=0;i<enemyShipHashBucketTotals[playerShip.bottomRightHash];i++)
				{
					if(enemyShipHashBuckets[playerShip.bottomRightHash,i].hitTest(playerShip))
					{
						enemyShipHitOnPlayer=true;
					}
				}
				
				if(enemyShipHitOnPlayer)
				{
					if(!gameOver)
					{
						takenOneHit=true;
						playerShip.takeHit();
					}
					if(playerShip.health<=0)
					{
						print("Setting last grade, diflevel = "+ScoreKeeper.difficultyLevel+" to 1");
						ScoreKeeper.setGradeForLevel(ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel,(int)ScoreKeeper.Grade.E);
						mainThemePlayer.audio.Stop();
						playerShip.alive=false;
						
						// On this death path the score is also written to a per-difficulty key in
						// PlayerPrefs when it matches or beats the high score.
						if(ScoreKeeper.score>=ScoreKeeper.hiScore)
						{
							PlayerPrefs.SetInt("Hi Score v1.3 "+ScoreKeeper.difficultyLevel,ScoreKeeper.score);
						}
						
						gameOver=true;
						MenuInputManager.ClearStatus();
						MenuInputManager.Update();
						noUse=MenuInputManager.selectPressed;
						gameOverTimer=GAME_OVER_TIME;
						ScoreKeeper.levelFinishedState=2;
						playerShipGFX.SetActiveRecursively(false);
						//create exposions around dead/spent bullets and ships
						explosionManager.createExplosion(playerShip.getUnityX(),playerShip.getUnityY());
					}
				}
			}
			
			//check player bullet-enemy ship collision
			for(i=0;i<BaseShip.MAX_HASH_BUCKETS;i++)
			{
				// Player bullets are tested only against ships that share a bucket with them. A
				// hit needs the ship alive and not invincible; it adds one point, plays the hit
				// sound, passes the bullet to the ship's takeHit and takes one health from the
				// bullet.
				for(int j=0;j<playerBulletHashBucketTotals[i];j++)
				{
					for(int k=0;k<enemyShipHashBucketTotals[i];k++)
					{
						if(enemyShipHashBuckets[i,k].alive && !enemyShipHashBuckets[i,k].invincible && enemyShipHashBuckets[i,k].hitTest(playerBulletHashBuckets[i,j]))
						{
							ScoreKeeper.score++;
							enemyHitClipPlayer.audio.Play();
							enemyShipHashBuckets[i,k].takeHit(playerBulletHashBuckets[i,j]);
							playerBulletHashBuckets[i,j].health--;
						}
					}
				}
			}
			
			//the boss is tested against every player bullet directly
			if(bossShip!=null && !bossShip.bossDying)
			{
				// The boss is also tested directly against every live player bullet, besides any
				// bucket tests, until its death sequence starts. These hits pass no bullet to
				// takeHit.
				for(i=0;i<totalPlayerBullets;i++)
				{
					if(playerBullets[i].alive && playerBullets[i].hitTest(bossShip))
					{
						ScoreKeeper.score++;
						enemyHitClipPlayer.audio.Play();
						bossShip.takeHit(null);
						playerBullets[i].health--;
					}
				}
			}
			
			for(i=0;i<totalEnemyShips;i++)
			{
				if(enemyShips[i].alive && enemyShips[i].health<=0)
				{
					// On the first frame a boss is at zero health, the death sequence starts with
					// one explosion within 3 units horizontally and 2 vertically of it, and its
					// coin bullets become small coins. The boss stays alive until the sequence
					// finishes.
					if(enemyShips[i].getBossStatus() && !enemyShips[i].bossDying)
					{
						debugPrint("Starting boss death");
						enemyShips[i].startBossDying();
						bossDeathExplosionTimer=0;
						explosionManager.createExplosion(enemyShips[i].getUnityX()+(-3+((float)random.NextDouble())*6),enemyShips[i].getUnityY()+(-2+((float)random.NextDouble())*4));
						print("Enemy dies, num bullets in list is "+enemyShips[i].totalBullets);
						for(int j=0;j<enemyShips[i].totalBullets;j++)
						{
							if(enemyShips[i].bulletList[j].alive)
							{
								enemyShips[i].bulletList[j].health=0;
								spawnPowerUp(enemyShips[i].bulletList[j].x,enemyShips[i].bulletList[j].y,true);
							}
						}
					}
					else if(enemyShips[i].getBossStatus() && enemyShips[i].bossDying)
					{
						// While the boss is dying, another random explosion follows every quarter
						// second of accumulated time.
						enemyShips[i].updateBossDeath(used);
						bossDeathExplosionTimer+=used;
						
						if(bossDeathExplosionTimer>bossDeathExplosionTriggerTime)
						{
							bossDeathExplosionTimer=0;
							explosionManager.createExplosion(enemyShips[i].getUnityX()+(-3+((float)random.NextDouble())*6),enemyShips[i].getUnityY()+(-2+((float)random.NextDouble())*4));
						}
						
						if(enemyShips[i].bossDeathFinished)
						{
							mainThemePlayer.audio.Stop();
							bossThemePlayer.audio.Stop();
							//grant bonus score and money for beating the boss
							ScoreKeeper.score+=10000*ShopSettings.getInstance().scoreMultiplier;
							// Grading: full health, no hit taken and no upgrades active gives A;
							// full health and no hit but with upgrades gives B; full health after
							// having been hit gives C; anything less gives D. For example, a
							// player hit once and healed back to full earns C.
							if(playerShip.health==ScoreKeeper.startingHealth)
							{
								if(!ShopSettings.getInstance().anyUpgradesActive && !takenOneHit)
								{
									ScoreKeeper.setGradeForLevel(ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel,(int)ScoreKeeper.Grade.A);
								}
								else if(!takenOneHit)
								{
									ScoreKeeper.setGradeForLevel(ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel,(int)ScoreKeeper.Grade.B);
								}
								else
								{
									ScoreKeeper.setGradeForLevel(ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel,(int)ScoreKeeper.Grade.C);
								}
							}
							else
							{
								ScoreKeeper.setGradeForLevel(ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel,(int)ScoreKeeper.Grade.D);
							}
							
							//pre-set variables to display GAME OVER at the end
							if(ScoreKeeper.score>=ScoreKeeper.hiScore)
							{
								// A new best is stored and saved at once, and newHighScore makes
								// the end panel say so.
								ScoreKeeper.hiScore=ScoreKeeper.score;
								ScoreKeeper.Save(true);
								newHighScore=true;
							}
							
							gameOver=true;
							MenuInputManager.ClearStatus();
							MenuInputManager.Update();
							noUse=MenuInputManager.selectPressed;
							gameOverTimer=GAME_OVER_TIME;
							ScoreKeeper.levelFinishedState=1;
							
							//store unlocked missions if the next mission is still locked
							if(ScoreKeeper.difficultyLevel<4 && ScoreKeeper.missionLocked[ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel+1])
							{
								// The next mission of this theme is unlocked only if one exists
								// (difficulty is below 4) and it is still locked. Its number is
								// kept for the end panel.
								unlockedLevelNumber=ScoreKeeper.difficultyLevel+1;
								ScoreKeeper.missionLocked[ScoreKeeper.levelTheme,unlockedLevelNumber]=false;
							}
							// Clearing the first mission opens areas: forest opens area 1, and
							// city opens area 2 together with areas 4 and 0, reported as area 2.
							// Other themes open nothing here.
							if(ScoreKeeper.difficultyLevel==0 && !PlatformSettings.FOR_OUYA)
							{
								//Logic to unlock ocean and city for 2nd mission level
								//ordered "side geography"
								//0 dept store
								//1 city
								//2 ocean
								switch(ScoreKeeper.levelTheme)
								{
								case ScoreKeeper.THEME_FOREST:
									if(ScoreKeeper.areaLocked[1])
									{
										ScoreKeeper.areaLocked[1]=false;
										unlockedAreaNumber=1;
									}
									break;
								case ScoreKeeper.THEME_CITY:
									if(ScoreKeeper.areaLocked[2])
									{
										ScoreKeeper.areaLocked[2]=false;
										ScoreKeeper.areaLocked[4]=false;
										ScoreKeeper.areaLocked[0]=false;
										unlockedAreaNumber=2;
									}
									break;
								}
							}
							
							// The boss is removed, with explosions at its centre and 3 units out
							// along each diagonal.
							enemyShips[i].alive=false;
							enemyShips[i].die();
							enemyShips[i].gameObject.SetActiveRecursively(false);
							//create exposions around the dead boss
							explosionManager.createExplosion(enemyShips[i].getUnityX(),enemyShips[i].getUnityY());
							explosionManager.createExplosion(enemyShips[i].getUnityX()-3,enemyShips[i].getUnityY()-3);
							explosionManager.createExplosion(enemyShips[i].getUnityX()-3,enemyShips[i].getUnityY()+3);
							explosionManager.createExplosion(enemyShips[i].getUnityX()+3,enemyShips[i].getUnityY()-3);
							explosionManager.createExplosion(enemyShips[i].getUnityX()+3,enemyShips[i].getUnityY()+3);
						}
					}
					else
					{
						enemyShips[i].alive=false;
						enemyShips[i].die();
						enemyShips[i].gameObject.SetActiveRecursively(false);
						// Score is awarded only before game over, but the readout always shows the
						// value.
						if(!gameOver)
						{
							ScoreKeeper.score+=100*ShopSettings.getInstance().scoreMultiplier;
						}
						spawnRisingReadout(enemyShips[i].x,enemyShips[i].y,(100*ShopSettings.getInstance().scoreMultiplier).ToString());
						
						// Each normal kill also rolls one random power-up at the ship's position,
						// then turns its coin bullets into small coins.
						explosionManager.createExplosion(enemyShips[i].getUnityX(),enemyShips[i].getUnityY());
						
						//spawn a power up where the enemy ship died
						spawnPowerUp(enemyShips[i].x,enemyShips[i].y);
						
						for(int j=0;j<enemyShips[i].totalBullets;j++)
						{
							if(enemyShips[i].bulletList[j].alive)
							{
								enemyShips[i].bulletList[j].health=0;
								spawnPowerUp(enemyShips[i].bulletList[j].x,enemyShips[i].bulletList[j].y,true);
							}
						}
					}
				}
			}
			
			//update player bullet health and dead flag
			for(i=0;i<totalPlayerBullets;i++)
			{
				// The alive check makes each dead bullet push its slot onto the free stack only
				// once.
				if(playerBullets[i].alive && playerBullets[i].health<=0)
				{
					playerBulletGFX[i].SetActiveRecursively(false);
					freePlayerBulletIndices[totalFreePlayerBulletIndices]=i;
					totalFreePlayerBulletIndices++;
					
					playerBullets[i].alive=false;
				}
			}
			
			//update enemy bullet health and dead flag
			for(i=0;i<totalEnemyBullets;i++)
			{
				// Every enemy bullet graphic spins 2 degrees per frame, dead or alive. A dead
				// bullet hands its slot to the free stack once, guarded by alive.
				enemyBulletGFX[i].transform.Rotate(new Vector3(0,0,2));
				if(enemyBullets[i].alive && enemyBullets[i].health<=0)
				{
					enemyBullets[i].alive=false;
					enemyBulletGFX[i].SetActiveRecursively(false);
					freeEnemyBulletIndices[totalFreeEnemyBulletIndices]=i;
					totalFreeEnemyBulletIndices++;
				}
			}
			
			//update bomb power up logic
			for(i=0;i<totalBombPowerUps;i++)
			{
				// All power-up loops follow one pattern. A spent pickup is hidden and marked dead
				// so it can be reused, while a live one moves, spins, and is collected when it
				// touches the player by setting its health to zero. A bomb pickup adds one to the
				// player's bomb count.
				if(bombPowerUps[i].health<=0)
				{
					bombPowerUpGFX[i].SetActiveRecursively(false);
					bombPowerUps[i].alive=false;
				}
				else
				{
					bombPowerUps[i].updatePosition((float)used);
					bombPowerUpGFX[i].transform.position=new Vector3(bombPowerUps[i].getUnityX(),bombPowerUps[i].getUnityY(),0);
					bombPowerUpGFX[i].transform.Rotate(new Vector3(0,2,0));
					//check collision with player ship
					if(bombPowerUps[i].hitTest(playerShip))
					{
						bombPowerUps[i].health=0;
						playerShip.bombs++;
					}
				}
			}
			
			//update loot power up logic
			for(i=0;i<totalLootPowerUps;i++)
			{
				if(lootPowerUps[i].health<=0)
				{
					lootPowerUpGFX[i].SetActiveRecursively(false);
					lootPowerUps[i].alive=false;
				}
				else
				{
					lootPowerUps[i].updatePosition((float)used);
					lootPowerUpGFX[i].transform.position=new Vector3(lootPowerUps[i].getUnityX(),lootPowerUps[i].getUnityY(),0);
					lootPowerUpGFX[i].transform.Rotate(new Vector3(0,2,0));
					//check collision with player ship
					if(lootPowerUps[i].hitTest(playerShip))
					{
						lootGetSoundPlayer.audio.Play();
						lootPowerUps[i].health=0;
						// Loot goes into pending inventory, which is kept only if the mission is
						// won, and the item name rises from the player.
						string itemName=MissionDataManager.GetLootChoice();
						Inventory.AddPendingItem(itemName,1);
						spawnRisingReadout(playerShip.x,playerShip.y,itemName);	//use spawn rising readout to notify player of a powerup acquisition
					}
				}
			}
			
			//update small coin power up logic
			for(i=0;i<totalSmallCoinPowerUps;i++)
			{
				if(smallCoinPowerUps[i].health<=0)
				{
					smallCoinPowerUpGFX[i].SetActiveRecursively(false);
					smallCoinPowerUps[i].alive=false;
				}
				else
				{
					smallCoinPowerUps[i].updatePosition((float)used);
					smallCoinPowerUpGFX[i].transform.position=new Vector3(smallCoinPowerUps[i].getUnityX(),smallCoinPowerUps[i].getUnityY(),0);
					smallCoinPowerUpGFX[i].transform.Rotate(new Vector3(0,0,2));
					//check collision with player ship
					if(smallCoinPowerUps[i].hitTest(playerShip))
					{
						smallCoinPowerUps[i].health=0;
						// A small coin is worth 100 points times the score multiplier and one coin
						// times the money multiplier.
						if(!gameOver)
						{
							ScoreKeeper.score+=100*ShopSettings.getInstance().scoreMultiplier;
						}
						//DO NOT award money to pending if one of the levelcomplete messages flashed
						if(!startedGameOverFadeOut)
						{
							ScoreKeeper.moneyEarnedThisGame+=1*ShopSettings.getInstance().moneyMultiplier;
						}
						coinClipPlayer.audio.Play();
						spawnRisingReadout(playerShip.x,playerShip.y,(100*ShopSettings.getInstance().scoreMultiplier).ToString());	//use spawn rising readout to notify player of a powerup acquisition
					}
				}
			}
			
			//update bullet power up logic
			for(i=0;i<totalBulletPowerUps;i++)
			{
				if(bulletPowerUps[i].health<=0)
				{
					bulletPowerUpGFX[i].SetActiveRecursively(false);
					bulletPowerUps[i].alive=false;
				}
				else
				{
					bulletPowerUps[i].updatePosition((float)used);
					bulletPowerUpGFX[i].transform.Rotate(new Vector3(0,2,0));
					bulletPowerUpGFX[i].transform.position=new Vector3(bulletPowerUps[i].getUnityX(),bulletPowerUps[i].getUnityY(),0);
					//check collision with player ship
					if(bulletPowerUps[i].hitTest(playerShip))
					{
						ammoClipPlayer.audio.Play();
						bulletPowerUps[i].health=0;
						// Weapon level is capped at 3. Reaching it switches drops to coin 0.9 and
						// health 0.1, with bullet and bomb odds set to zero.
						playerShip.weaponLevel++;
						if(playerShip.weaponLevel>3)
						{
							playerShip.weaponLevel=3;
						}
						if(playerShip.weaponLevel==3)
						{
							//max weapon level, spawn coins instead of more bullet power ups
							coinPowerUpChance=0.9f;
							healthPowerUpChance=0.1f;
							bulletPowerUpChance=0;
							bombPowerUpChance=0;
						}
						spawnRisingReadout(playerShip.x,playerShip.y,"WEAPONS\nUPGRADE");	//use spawn rising readout to notify player of a powerup acquisition
					}
				}
			}
			
			//update health power up logic
			for(i=0;i<totalHealthPowerUps;i++)
			{
				if(healthPowerUps[i].health<=0)
				{
					healthPowerUpGFX[i].SetActiveRecursively(false);
					healthPowerUps[i].alive=false;
				}
				else
				{
					healthPowerUps[i].updatePosition((float)used);
					healthPowerUpGFX[i].transform.Rotate(new Vector3(0,2,0));
					healthPowerUpGFX[i].transform.position=new Vector3(healthPowerUps[i].getUnityX(),healthPowerUps[i].getUnityY(),0);
					//check collision with player ship
					if(healthPowerUps[i].hitTest(playerShip))
					{
						healthPowerUps[i].health=0;
						// Health rises by one, half a heart, up to ScoreKeeper.startingHealth.
						playerShip.health+=1;
						if(playerShip.health>ScoreKeeper.startingHealth)
						{
							playerShip.health=ScoreKeeper.startingHealth;
						}
						healthClipPlayer.audio.Play();
						spawnRisingReadout(playerShip.x,playerShip.y,"HEALTH + 1");	//use spawn rising readout to notify player of a powerup acquisition
					}
				}
			}
			
			//update coin power up logic
			for(i=0;i<totalCoinPowerUps;i++)
			{
				if(coinPowerUps[i].health<=0)
				{
					coinPowerUpGFX[i].SetActiveRecursively(false);
					coinPowerUps[i].alive=false;
				}
				else
				{
					coinPowerUps[i].updatePosition((float)used);
					coinPowerUpGFX[i].transform.position=new Vector3(coinPowerUps[i].getUnityX(),coinPowerUps[i].getUnityY(),0);
					coinPowerUpGFX[i].transform.Rotate(new Vector3(0,0,2));
					//check collision with player ship
					if(coinPowerUps[i].hitTest(playerShip))
					{
						coinPowerUps[i].health=0;
						if(!gameOver)
						{
							// A large coin gives 500 points and 10 coins, each times its
							// multiplier, under the same game-over and end-panel rules as small
							// coins.
							ScoreKeeper.score+=500*ShopSettings.getInstance().scoreMultiplier;
						}
						//DO NOT award money to pending if one of the levelcomplete messages flashed
						if(!startedGameOverFadeOut)
						{
							ScoreKeeper.moneyEarnedThisGame+=10*ShopSettings.getInstance().moneyMultiplier;
						}
						coinClipPlayer.audio.Play();
						spawnRisingReadout(playerShip.x,playerShip.y,(500*ShopSettings.getInstance().scoreMultiplier).ToString());	//use spawn rising readout to notify player of a powerup acquisition
					}
				}
			}

			
			// One enemy shot sound plays per frame, however many ships fired.
			if(addedEnemyBullets)
			{
				enemyBulletClipPlayer.audio.Play();
			}
			
			//update explosion logic
			explosionManager.update(used);
			
			//update readout text
			scoreString=ScoreKeeper.score.ToString();
			// The strings for OnGUI are refreshed last, so the HUD shows this frame's totals.
			healthString="HEALTH: "+playerShip.health.ToString();
		}
	}
	
	/// <summary>
	/// Plays the player-hit sound on the clip player created in Start.
	/// </summary>
	public void playPlayerTakeHit()
	{
		playerHitClipPlayer.audio.Play();
	}
	
	/// <summary>
	/// Hands out an enemy bullet slot, popping the most recently freed one first or else growing
	/// the pool. Every slot owns a small graphic at scale 2 and a large one at scale 3.
	/// convertToCoin picks the small one, and enemyBulletGFX is pointed at the choice so per-frame
	/// code moves and hides only that graphic while the other stays inactive.
	/// </summary>
	private int allocateEnemyBulletIndex(bool convertToCoin=true)
	{
		//if we have one available, use it
		int toReturn=-1;
		if(totalFreeEnemyBulletIndices>0)
		{
			toReturn=freeEnemyBulletIndices[totalFreeEnemyBulletIndices-1];
			enemyBullets[toReturn].init();
			if(convertToCoin)
			{
				enemySmallBulletGFX[toReturn].SetActiveRecursively(true);
				enemyBulletGFX[toReturn]=enemySmallBulletGFX[toReturn];
			}
			else
			{
				enemyLargeBulletGFX[toReturn].SetActiveRecursively(true);
				enemyBulletGFX[toReturn]=enemyLargeBulletGFX[toReturn];
			}
			totalFreeEnemyBulletIndices--;
		}
		else
		{
			//need to make a new one
			toReturn=totalEnemyBullets;
			enemyBullets[toReturn]=new Bullet();
			enemyBullets[toReturn].init();
			enemySmallBulletGFX[toReturn]=Instantiate(Resources.Load("Enemy Bullet")) as GameObject;
			enemySmallBulletGFX[toReturn].transform.localScale=new Vector3(2,2,2);
			enemyLargeBulletGFX[toReturn]=Instantiate(Resources.Load("Enemy Large Bullet")) as GameObject;
			enemyLargeBulletGFX[toReturn].transform.localScale=new Vector3(3,3,3);
			if(convertToCoin)
			{
				enemyBulletGFX[toReturn]=enemySmallBulletGFX[toReturn];
				enemyLargeBulletGFX[toReturn].SetActiveRecursively(false);
			}
			else
			{
				enemyBulletGFX[toReturn]=enemyLargeBulletGFX[toReturn];
				enemySmallBulletGFX[toReturn].SetActiveRecursively(false);
			}
			totalEnemyBullets++;
		}
		
		return toReturn;
	}
	
	public static void debugPrint(string message)
	{
	}
}
