/// <summary>
/// Keeps a 5 by 5 static grid of loot tables, indexed by theme and then by zone, plus the table for
/// the mission now being played. Init builds all 25 tables, so it must run before any other call.
/// StartMission picks the current table, and GetLootChoice draws from it. GetLootListForMission
/// reads any cell without changing the current mission. Theme and zone must each lie in 0 to 4, or
/// the array access throws IndexOutOfRangeException. Calling Init again replaces every table and
/// drops earlier entries. The ScoreKeeper theme constants are used directly as row indices.
/// </summary>
public class MissionDataManager
{
	private static MissionData[,] missionData;
	private static MissionData currentMissionData;
	
	public static void Init() {
		// Every cell gets its own MissionData, and so its own random generator, before any loot is
		// added. Cells that get no items return "NOT FOUND" when drawn from.
		missionData = new MissionData[5,5];
		
		// Initialize table to empty rows.
		for(int theme=0; theme < 5; theme++) {
			for(int zone=0; zone < 5; zone++) {
				missionData[theme,zone] = new MissionData();
			}
		}
		
		
		//
		// Mirror Test
		//
	
		missionData[ScoreKeeper.THEME_FOREST,0].AddLootItem("Cedar", 0.5);
		// AddLootItem turns each pair of 0.5 chances into running totals of 0.5 and 1.0, so each
		// item is drawn about half the time.
		missionData[ScoreKeeper.THEME_FOREST,0].AddLootItem("Rubber Sap", 0.5);
		
		missionData[ScoreKeeper.THEME_FOREST,1].AddLootItem("Maple", 0.5);
		missionData[ScoreKeeper.THEME_FOREST,1].AddLootItem("Mahogany", 0.5);
		
		missionData[ScoreKeeper.THEME_FOREST,2].AddLootItem("Cedar", 0.5);
		missionData[ScoreKeeper.THEME_FOREST,2].AddLootItem("Brass", 0.5);
		
		missionData[ScoreKeeper.THEME_FOREST,3].AddLootItem("Mahogany", 0.5);
		missionData[ScoreKeeper.THEME_FOREST,3].AddLootItem("Brass", 0.5);
		
		missionData[ScoreKeeper.THEME_FOREST,4].AddLootItem("Bandit V.I.P. Pass (Forest)", 0.5);
		missionData[ScoreKeeper.THEME_FOREST,4].AddLootItem("Mahogany", 0.5);
	
		//
		// Industrial Test
		//
		
		missionData[ScoreKeeper.THEME_CITY,0].AddLootItem("Mountain Spirit Liquor", 0.5);
		missionData[ScoreKeeper.THEME_CITY,0].AddLootItem("Diamonds", 0.5);
		
		missionData[ScoreKeeper.THEME_CITY,1].AddLootItem("Server", 0.5);
		missionData[ScoreKeeper.THEME_CITY,1].AddLootItem("City bandit ship part", 0.5);
		
		missionData[ScoreKeeper.THEME_CITY,2].AddLootItem("Server", 0.5);
		missionData[ScoreKeeper.THEME_CITY,2].AddLootItem("Mountain Spirit Liquor", 0.5);
		
		missionData[ScoreKeeper.THEME_CITY,3].AddLootItem("Mountain Spirit Liquor", 0.5);
		missionData[ScoreKeeper.THEME_CITY,3].AddLootItem("Diamonds", 0.5);
		
		missionData[ScoreKeeper.THEME_CITY,4].AddLootItem("Bandit V.I.P. Pass (City)", 0.5);
		missionData[ScoreKeeper.THEME_CITY,4].AddLootItem("Diamonds", 0.5);
		
		//
		// Inferno Test
		//

		missionData[ScoreKeeper.THEME_DESERT,0].AddLootItem("Cedar", 0.7);
		// Three entries give running totals of about 0.7, 0.9 and 1.0. A draw of 0.75 skips Cedar
		// (0.7) and returns Mahogany.
		missionData[ScoreKeeper.THEME_DESERT,0].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_DESERT,0].AddLootItem("Diamonds", 0.1);
		
		missionData[ScoreKeeper.THEME_DESERT,1].AddLootItem("Cedar", 0.7);
		missionData[ScoreKeeper.THEME_DESERT,1].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_DESERT,1].AddLootItem("Diamonds", 0.1);
		
		missionData[ScoreKeeper.THEME_DESERT,2].AddLootItem("Cedar", 0.7);
		missionData[ScoreKeeper.THEME_DESERT,2].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_DESERT,2].AddLootItem("Diamonds", 0.1);
		
		missionData[ScoreKeeper.THEME_DESERT,3].AddLootItem("Cedar", 0.7);
		missionData[ScoreKeeper.THEME_DESERT,3].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_DESERT,3].AddLootItem("Diamonds", 0.1);

		missionData[ScoreKeeper.THEME_DESERT,4].AddLootItem("Cedar", 0.7);
		missionData[ScoreKeeper.THEME_DESERT,4].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_DESERT,4].AddLootItem("Diamonds", 0.1);

		//
		// Sustania
		//
		
		missionData[ScoreKeeper.THEME_TUNDRA,0].AddLootItem("Cedar", 0.7);
		missionData[ScoreKeeper.THEME_TUNDRA,0].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_TUNDRA,0].AddLootItem("Diamonds", 0.1);
		
		missionData[ScoreKeeper.THEME_TUNDRA,1].AddLootItem("Cedar", 0.7);
		missionData[ScoreKeeper.THEME_TUNDRA,1].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_TUNDRA,1].AddLootItem("Diamonds", 0.1);
		
		missionData[ScoreKeeper.THEME_TUNDRA,2].AddLootItem("Cedar", 0.7);
		missionData[ScoreKeeper.THEME_TUNDRA,2].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_TUNDRA,2].AddLootItem("Diamonds", 0.1);
		
		missionData[ScoreKeeper.THEME_TUNDRA,3].AddLootItem("Cedar", 0.7);
		missionData[ScoreKeeper.THEME_TUNDRA,3].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_TUNDRA,3].AddLootItem("Diamonds", 0.1);

		missionData[ScoreKeeper.THEME_TUNDRA,4].AddLootItem("Cedar", 0.7);
		missionData[ScoreKeeper.THEME_TUNDRA,4].AddLootItem("Mahogany", 0.2);
		missionData[ScoreKeeper.THEME_TUNDRA,4].AddLootItem("Diamonds", 0.1);
		
		//
		// Deep Blue
		//
	
		missionData[ScoreKeeper.THEME_OCEAN,0].AddLootItem("Ocean bandit ship part", 0.5);
		// The same item names can appear in several zones and themes, because each table only
		// stores descriptions.
		missionData[ScoreKeeper.THEME_OCEAN,0].AddLootItem("Oil Drum", 0.5);
		
		missionData[ScoreKeeper.THEME_OCEAN,1].AddLootItem("Ocean bandit ship part", 0.5);
		missionData[ScoreKeeper.THEME_OCEAN,1].AddLootItem("Oil Drum", 0.5);
		
		missionData[ScoreKeeper.THEME_OCEAN,2].AddLootItem("Coltan", 0.5);
		missionData[ScoreKeeper.THEME_OCEAN,2].AddLootItem("Manganese", 0.5);
		
		missionData[ScoreKeeper.THEME_OCEAN,3].AddLootItem("Old style battery", 0.5);
		missionData[ScoreKeeper.THEME_OCEAN,3].AddLootItem("Coltan", 0.5);
		
		missionData[ScoreKeeper.THEME_OCEAN,4].AddLootItem("Bandit V.I.P. Pass (Ocean)", 0.5);
		missionData[ScoreKeeper.THEME_OCEAN,4].AddLootItem("Old style battery", 0.5);
		
	}
	
	public static void StartMission(int newTheme, int newMission) {
		// Only the reference is stored. Later draws use that cell's table and random generator
		// until StartMission is called again.
		currentMissionData = missionData[newTheme, newMission];
	}
	
	public static string GetLootChoice() {
		// Throws NullReferenceException if StartMission has not been called since the program
		// began.
		return currentMissionData.GetLootChoice();
	}
	
	
	public static string GetLootListForMission(int theme, int zone) {
		// Returns each item's description followed by a newline, or an empty string for an empty
		// cell.
		return missionData[theme, zone].GetLootString();
	}
	
}
