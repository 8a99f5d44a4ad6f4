using UnityEngine;

/*
 * Keeps the player's progress: the area and zone being played, the running score, the high scores,
 * medals and locks of every mission. The persistent part is saved and loaded through PlayerPrefs.
 */

public class ScoreKeeper
{
	//Level themes - these double up as the area numbers and the RPG scene numbers
	public const int THEME_DESERT = 0;
	public const int THEME_CITY = 1;
	public const int THEME_OCEAN = 2;
	public const int THEME_FOREST = 3;
	public const int THEME_TUNDRA = 4;
	
	private const int TOTAL_THEMES = 5;
	private const int TOTAL_ZONES = 5;
	
	//Medal grades - 0 means no medal yet
	public enum Grade
	{
		E = 1,
		D = 2,
		C = 3,
		B = 4,
		A = 5
	}
	
	//The mission being played
	public static int levelTheme = THEME_FOREST;
	public static int difficultyLevel = 0;
	
	public static int score = 0;
	public static int hiScore = 0;
	public static int lastLevelGrade = 0;
	public static int moneyEarnedThisGame = 0;
	public static int startingHealth = 0;
	
	//0 = not finished, 1 = won, 2 = lost
	public static int levelFinishedState = 0;
	
	//Where the options screen goes back to
	public static string lastSceneVisited = "World Map Scene";
	
	public static string[] areaTitles = {"Inferno", "City", "Ocean", "Forest", "Sustania"};
	public static string[] missionTitles = {"Inferno", "City", "Ocean", "Forest", "Sustania"};
	
	//Saved progress, [theme,zone] (or [theme] for the areas)
	public static int[,] missionHighScores = new int[TOTAL_THEMES, TOTAL_ZONES];
	public static bool[,] missionLocked = DefaultMissionLocks();
	public static bool[] areaLocked = DefaultAreaLocks();
	private static int[,] grades = new int[TOTAL_THEMES, TOTAL_ZONES];
	
	//The first zone of every area is open, the rest have to be won
	private static bool[,] DefaultMissionLocks()
	{
		bool[,] locks = new bool[TOTAL_THEMES, TOTAL_ZONES];
		for (int theme = 0; theme < TOTAL_THEMES; theme++) {
			for (int zone = 0; zone < TOTAL_ZONES; zone++) {
				locks[theme,zone] = (zone != 0);
			}
		}
		return locks;
	}
	
	//Only the forest is open to every player
	private static bool[] DefaultAreaLocks()
	{
		bool[] locks = new bool[TOTAL_THEMES];
		for (int area = 0; area < TOTAL_THEMES; area++) {
			locks[area] = (area != THEME_FOREST);
		}
		return locks;
	}
	
	public static int getGradeForLevel(int theme, int zone)
	{
		return grades[theme,zone];
	}
	
	//Remembers the grade just earned, but only ever keeps the best one for the level
	public static void setGradeForLevel(int theme, int zone, int grade)
	{
		lastLevelGrade = grade;
		
		if (grade > grades[theme,zone]) {
			grades[theme,zone] = grade;
		}
	}
	
	public static string getLevelThemeAsString()
	{
		return areaTitles[levelTheme];
	}
	
	/*
	 * Reads all the progress back in. Anything not saved goes back to how a new player starts,
	 * so this also clears everything after the player data has been deleted.
	 */
	public static void Load()
	{
		bool[,] defaultMissionLocks = DefaultMissionLocks();
		bool[] defaultAreaLocks = DefaultAreaLocks();
		
		for (int theme = 0; theme < TOTAL_THEMES; theme++) {
			for (int zone = 0; zone < TOTAL_ZONES; zone++) {
				missionHighScores[theme,zone] = PlayerPrefs.GetInt(HighScoreKey(theme, zone), 0);
				missionLocked[theme,zone] = TypeHelper.BoolFromInt(PlayerPrefs.GetInt(MissionLockedKey(theme, zone), TypeHelper.IntFromBool(defaultMissionLocks[theme,zone])));
				grades[theme,zone] = PlayerPrefs.GetInt(GradeKey(theme, zone), 0);
			}
			
			areaLocked[theme] = TypeHelper.BoolFromInt(PlayerPrefs.GetInt(AreaLockedKey(theme), TypeHelper.IntFromBool(defaultAreaLocks[theme])));
		}
	}
	
	/*
	 * Writes all the progress out. Pass true straight after a new hiScore has been set, and it is
	 * stored as the high score of the mission being played.
	 */
	public static void Save(bool newHighScore = false)
	{
		if (newHighScore) {
			missionHighScores[levelTheme,difficultyLevel] = hiScore;
		}
		
		for (int theme = 0; theme < TOTAL_THEMES; theme++) {
			for (int zone = 0; zone < TOTAL_ZONES; zone++) {
				PlayerPrefs.SetInt(HighScoreKey(theme, zone), missionHighScores[theme,zone]);
				PlayerPrefs.SetInt(MissionLockedKey(theme, zone), TypeHelper.IntFromBool(missionLocked[theme,zone]));
				PlayerPrefs.SetInt(GradeKey(theme, zone), grades[theme,zone]);
			}
			
			PlayerPrefs.SetInt(AreaLockedKey(theme), TypeHelper.IntFromBool(areaLocked[theme]));
		}
		
		PlayerPrefs.Save();
	}
	
	private static string HighScoreKey(int theme, int zone)
	{
		return "Hi Score v1.3 " + theme + "_" + zone;
	}
	
	private static string MissionLockedKey(int theme, int zone)
	{
		return "MissionLocked_" + theme + "_" + zone;
	}
	
	private static string GradeKey(int theme, int zone)
	{
		return "Grade_" + theme + "_" + zone;
	}
	
	private static string AreaLockedKey(int area)
	{
		return "AreaLocked_" + area;
	}
}
