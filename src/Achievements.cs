/*
 * Records which achievements the player has unlocked, as a static map from achievement ID to true.
 * Each Check method tests one condition against game state (Flags, GameState, Inventory or
 * counters on other classes) and sets its ID when the condition holds. Add and SetDreamweaver set
 * an ID without any test. No code here writes false, so an entry stays set for as long as the
 * static map lives. CheckAchievements runs a batch of the checks, and each check writes only its
 * own key, so their order does not matter.
 */
using System.Collections.Generic;
using System.Linq;

public class Achievements
{
	/// <summary>
	/// Holds only IDs that have been set, so an ID that was never set is absent rather than false.
	/// </summary>
	private static Dictionary<string, bool> dict = new Dictionary<string, bool>();

	/// <summary>
	/// The full list of 30 IDs, with the story ones first; the Check methods use these same strings
	/// as keys.
	/// </summary>
	public static string[] All = new string[30]
	{
		"ACH_STORY1", "ACH_STORY2", "ACH_STORY3", "ACH_STORY4", "ACH_STORY5", "ACH_STORY6", "ACH_STORY7", "ACH_STORY8", "ACH_STORY9", "ACH_STORY10",
		"ACH_TAPEWORM", "ACH_HUGGALO", "ACH_TREEHUGGER", "ACH_MOISTENING", "ACH_TIGHTPANTS", "ACH_SECRETINGREDIENT", "ACH_CLOWNOGRAPHER", "ACH_TREASUREHUNTER", "ACH_CLOWNFISH", "ACH_PISSUP",
		"ACH_DREAMWEAVER", "ACH_CLOWNABOUTTOWN", "ACH_GASSY", "ACH_REGULARCLOWN", "ACH_GREENNUBS", "ACH_CHURCHOFCLOWN", "ACH_PROBINGFORHUGS", "ACH_REUNION", "ACH_GOODSAMARICLOWN", "ACH_CLOWNLEVEL"
	};

	public static void Add(string name)
	{
		dict[name] = true;
	}

	public static bool Get(string name)
	{
		// An ID that was never set returns false instead of throwing, because ContainsKey is
		// tested before the indexer.
		return dict.ContainsKey(name) && dict[name];
	}

	public static void CheckAchievements()
	{
		CheckHappyBirthday();
		CheckFurryFriend();
		CheckMousepionage();
		CheckAnimalLover();
		CheckGainfullyEmployed();
		CheckDayWalker();
		CheckSpelunking();
		CheckRamsayTheClown();
		CheckFinalForm();
		CheckLongestHug();
		CheckTapeworm();
		CheckTreehugger();
		CheckMoistening();
		CheckTightPants();
		CheckSecretIngredient();
		CheckClownographer();
		CheckTreasureHunter();
		CheckClownFish();
		CheckPissUp();
		CheckClownAboutTown();
		CheckARegularClown();
		CheckGreenNubs();
		CheckChurchOfClown();
		CheckProbingForHugs();
		CheckFamilyReunion();
		CheckGoodSamariclown();
	}

	public static void CheckHappyBirthday()
	{
		if (Flags.DropsyHasPlacedDrawing && Flags.DropsyHasPlacedSock)
		{
			dict["ACH_STORY1"] = true;
		}
	}

	public static void CheckFurryFriend()
	{
		if (Flags.MousyRescued)
		{
			dict["ACH_STORY2"] = true;
		}
	}

	public static void CheckMousepionage()
	{
		if (Flags.DropsyHasMiracleCake)
		{
			dict["ACH_STORY3"] = true;
		}
	}

	public static void CheckAnimalLover()
	{
		if (Flags.BirdyAskedForHelp)
		{
			dict["ACH_STORY4"] = true;
		}
	}

	public static void CheckGainfullyEmployed()
	{
		if (Flags.DropsyHasTakenJob)
		{
			dict["ACH_STORY5"] = true;
		}
	}

	public static void CheckDayWalker()
	{
		if (Flags.DropsyCanEnterRCV)
		{
			dict["ACH_STORY6"] = true;
		}
	}

	private static void CheckSpelunking()
	{
		if (Flags.MineUsedCrank1 && Flags.MineUsedCrank2)
		{
			dict["ACH_STORY7"] = true;
		}
	}

	public static void CheckRamsayTheClown()
	{
		if (Flags.JunkSoupFinished)
		{
			dict["ACH_STORY8"] = true;
		}
	}

	public static void CheckFinalForm()
	{
		if (Flags.PoliceChase)
		{
			dict["ACH_STORY9"] = true;
		}
	}

	public static void CheckLongestHug()
	{
		if (Flags.HuggedSpaceMom)
		{
			dict["ACH_STORY10"] = true;
		}
	}

	public static void CheckTapeworm()
	{
		// Counts inventory items whose names contain Cassette and adds one if the church floor
		// cassette string is non-empty. The sum must be exactly 14, for example 13 held plus the
		// floor one.
		if (Inventory.Contents.Count((string i) => i.Contains("Cassette")) + (string.IsNullOrEmpty(Strings.ChurchFloorCassette) ? 0 : 1) == 14)
		{
			dict["ACH_TAPEWORM"] = true;
		}
	}

	public static void CheckHuggalo()
	{
		if (Flags.HuggedDrummer && Flags.HuggedVocalist && Flags.HuggedBassist)
		{
			dict["ACH_HUGGALO"] = true;
		}
	}

	public static void CheckTreehugger()
	{
		if (Flags.HuggedSadTree && GameState.GetNumber("Tree Happiness") >= 6)
		{
			dict["ACH_TREEHUGGER"] = true;
		}
	}

	public static void CheckMoistening()
	{
		// Counts true flags whose key contains Hugged anywhere in it, and 57 or more unlocks.
		if (GameState.Flags.Count((KeyValuePair<string, bool> f) => f.Value && f.Key.Contains("Hugged")) >= 57)
		{
			dict["ACH_MOISTENING"] = true;
		}
	}

	public static void CheckTightPants()
	{
		// The test is strictly greater than 24, so 25 items are needed.
		if (Inventory.Contents.Count > 24)
		{
			dict["ACH_TIGHTPANTS"] = true;
		}
	}

	public static void CheckSecretIngredient()
	{
		if (Flags.JunkHelperHasSkeleton)
		{
			dict["ACH_SECRETINGREDIENT"] = true;
		}
	}

	public static void CheckClownographer()
	{
		// Returns at the first unset map point flag; if the list is empty the loop does nothing
		// and the achievement is set.
		foreach (string flag in MapPoint.AchievementPoints)
		{
			if (!Flags.Get(flag))
			{
				return;
			}
		}
		dict["ACH_CLOWNOGRAPHER"] = true;
	}

	public static void CheckTreasureHunter()
	{
		// Counts keys containing Dug whatever their value, and exactly 16 are needed.
		if (GameState.Flags.Keys.Count((string f) => f.Contains("Dug")) == 16)
		{
			dict["ACH_TREASUREHUNTER"] = true;
		}
	}

	public static void CheckClownFish()
	{
		// Needs a live fish plus any one of the three other conditions.
		if (Flags.DropsyHasLiveFish && (Inventory.Has("Pearl Necklace") || Inventory.Has("Retro Game 1") || Flags.HuggedCop))
		{
			dict["ACH_CLOWNFISH"] = true;
		}
	}

	public static void CheckPissUp()
	{
		// Only true Marked flags count, and exactly 10 are needed.
		if (GameState.Flags.Count((KeyValuePair<string, bool> f) => f.Key.Contains("Marked") && f.Value) == 10)
		{
			dict["ACH_PISSUP"] = true;
		}
	}

	public static void SetDreamweaver()
	{
		dict["ACH_DREAMWEAVER"] = true;
	}

	public static void CheckClownAboutTown()
	{
		// Uses the same test as CheckMoistening with a lower bar: strictly more than 30, so 31
		// true Hugged flags unlock it.
		if (GameState.Flags.Count((KeyValuePair<string, bool> f) => f.Key.Contains("Hugged") && f.Value) > 30)
		{
			dict["ACH_CLOWNABOUTTOWN"] = true;
		}
	}

	public static void CheckJohnWayneGassy()
	{
		if (FileWindow.FartCount >= 100)
		{
			dict["ACH_GASSY"] = true;
		}
	}

	public static void CheckARegularClown()
	{
		// Both Used values are read through their classes, not through an instance, and both must
		// be true.
		if (BehaviourBathroomToilet.Used && BehaviourPotty.Used)
		{
			dict["ACH_REGULARCLOWN"] = true;
		}
	}

	public static void CheckGreenNubs()
	{
		if (Flags.HuggedFlowerGirl)
		{
			dict["ACH_GREENNUBS"] = true;
		}
	}

	public static void CheckChurchOfClown()
	{
		if (Flags.HuggedPreacher)
		{
			dict["ACH_CHURCHOFCLOWN"] = true;
		}
	}

	public static void CheckProbingForHugs()
	{
		if (Flags.HuggedAlienDude)
		{
			dict["ACH_PROBINGFORHUGS"] = true;
		}
	}

	public static void CheckFamilyReunion()
	{
		if (Flags.PlacedStatuePiece4)
		{
			dict["ACH_REUNION"] = true;
		}
	}

	public static void CheckGoodSamariclown()
	{
		if (Flags.HuggedCop)
		{
			dict["ACH_GOODSAMARICLOWN"] = true;
		}
	}

	public static void CheckScouter()
	{
		// The test is strictly greater than 9000, so 9001 steps is the least that unlocks.
		if (Dropsy.ClownSteps > 9000)
		{
			dict["ACH_CLOWNLEVEL"] = true;
		}
	}
}
