/// <summary>
/// The story flags by name. Each property is stored in GameState's flag dictionary under its own
/// name, so saves carry it; Get and Set take names built at run time.
/// </summary>
public class Flags : GameState
{
    /// <summary>
    /// Public entry to the flag store for callers that build a key as a string, such as Birdy,
    /// Eughh and Mousy with "Birdy Is Available" and the like. The key is the name itself, so
    /// Get("TVIsOn") reads the same stored value as the TVIsOn property.
    /// </summary>
    public static bool Get(string name)
    {
        // No trimming, prefixing or case change happens here: the string goes to GetFlag exactly
        // as given. A key built from parts must therefore spell a property's name exactly to reach
        // that property's flag.
        return GetFlag(name);
    }

    /// <summary>
    /// Counterpart of Get. A value set through the TVIsOn property can be read back with
    /// Get("TVIsOn"), and the other way round, because both pass the same string to the store.
    /// </summary>
    public static void Set(string name, bool value)
    {
        // The name goes to SetFlag unchanged. Keys with spaces, like "Mousy Is Available", are
        // distinct from every property key below, since none of those contains a space.
        SetFlag(name, value);
    }

    /// <summary>
    /// In each property the quoted string, not the property name, is the stored key. Renaming a
    /// property while keeping its string leaves saved values readable. Editing the string moves the
    /// property to a different key, so flags already saved under the old string are no longer read
    /// through it.
    /// </summary>
    public static bool AlbumIsOnGround { get { return GetFlag("AlbumIsOnGround"); } set { SetFlag("AlbumIsOnGround", value); } }
    public static bool AntInvitedDropsy { get { return GetFlag("AntInvitedDropsy"); } set { SetFlag("AntInvitedDropsy", value); } }
    public static bool AntWalkedToObelisks { get { return GetFlag("AntWalkedToObelisks"); } set { SetFlag("AntWalkedToObelisks", value); } }
    public static bool AntWalkedToPlains { get { return GetFlag("AntWalkedToPlains"); } set { SetFlag("AntWalkedToPlains", value); } }
    public static bool BandHasJob { get { return GetFlag("BandHasJob"); } set { SetFlag("BandHasJob", value); } }
    public static bool BangingAtDoor { get { return GetFlag("BangingAtDoor"); } set { SetFlag("BangingAtDoor", value); } }
    public static bool BirdmanArgued { get { return GetFlag("BirdmanArgued"); } set { SetFlag("BirdmanArgued", value); } }
    public static bool BirdmanDitchedMask { get { return GetFlag("BirdmanDitchedMask"); } set { SetFlag("BirdmanDitchedMask", value); } }
    public static bool BirdmanGoneToArgue { get { return GetFlag("BirdmanGoneToArgue"); } set { SetFlag("BirdmanGoneToArgue", value); } }
    /// <summary>
    /// The Birdy flags here are separate keys from "Birdy Is Available". Setting any of them does
    /// not change Birdy.IsAvailable, which Player.Awake reads to decide whether Birdy is shown.
    /// </summary>
    public static bool BirdyAskedForHelp { get { return GetFlag("BirdyAskedForHelp"); } set { SetFlag("BirdyAskedForHelp", value); } }
    public static bool BirdyAtMine { get { return GetFlag("BirdyAtMine"); } set { SetFlag("BirdyAtMine", value); } }
    public static bool BirdyHasCried { get { return GetFlag("BirdyHasCried"); } set { SetFlag("BirdyHasCried", value); } }
    public static bool BirdyHasRejoined { get { return GetFlag("BirdyHasRejoined"); } set { SetFlag("BirdyHasRejoined", value); } }
    public static bool BootleggerArrested { get { return GetFlag("BootleggerArrested"); } set { SetFlag("BootleggerArrested", value); } }
    public static bool BrothersReunited { get { return GetFlag("BrothersReunited"); } set { SetFlag("BrothersReunited", value); } }
    public static bool ChurchShutterOpened { get { return GetFlag("ChurchShutterOpened"); } set { SetFlag("ChurchShutterOpened", value); } }
    public static bool CollectedSandwich { get { return GetFlag("CollectedSandwich"); } set { SetFlag("CollectedSandwich", value); } }
    public static bool DadArrivedAtJunkyard { get { return GetFlag("DadArrivedAtJunkyard"); } set { SetFlag("DadArrivedAtJunkyard", value); } }
    public static bool DadGoneToWork { get { return GetFlag("DadGoneToWork"); } set { SetFlag("DadGoneToWork", value); } }
    public static bool DadGoneToWorkAgain { get { return GetFlag("DadGoneToWorkAgain"); } set { SetFlag("DadGoneToWorkAgain", value); } }
    public static bool DadHasFainted { get { return GetFlag("DadHasFainted"); } set { SetFlag("DadHasFainted", value); } }
    public static bool DadHasShownShed { get { return GetFlag("DadHasShownShed"); } set { SetFlag("DadHasShownShed", value); } }
    public static bool DadHideMotorcycleJunk { get { return GetFlag("DadHideMotorcycleJunk"); } set { SetFlag("DadHideMotorcycleJunk", value); } }
    public static bool DadIsSicker { get { return GetFlag("DadIsSicker"); } set { SetFlag("DadIsSicker", value); } }
    public static bool DadLeftJunkyard { get { return GetFlag("DadLeftJunkyard"); } set { SetFlag("DadLeftJunkyard", value); } }
    public static bool DadSickCutsceneFinished { get { return GetFlag("DadSickCutsceneFinished"); } set { SetFlag("DadSickCutsceneFinished", value); } }
    public static bool DadSickInside { get { return GetFlag("DadSickInside"); } set { SetFlag("DadSickInside", value); } }
    public static bool DadTyreHasBeenReturned { get { return GetFlag("DadTyreHasBeenReturned"); } set { SetFlag("DadTyreHasBeenReturned", value); } }
    public static bool DadTyreHasBeenStolen { get { return GetFlag("DadTyreHasBeenStolen"); } set { SetFlag("DadTyreHasBeenStolen", value); } }
    public static bool DropsyCanEnterRCV { get { return GetFlag("DropsyCanEnterRCV"); } set { SetFlag("DropsyCanEnterRCV", value); } }
    public static bool DropsyCheckedEngine { get { return GetFlag("DropsyCheckedEngine"); } set { SetFlag("DropsyCheckedEngine", value); } }
    public static bool DropsyHasBirdysMom { get { return GetFlag("DropsyHasBirdysMom"); } set { SetFlag("DropsyHasBirdysMom", value); } }
    public static bool DropsyHasClownCar { get { return GetFlag("DropsyHasClownCar"); } set { SetFlag("DropsyHasClownCar", value); } }
    /// <summary>
    /// The two crank flags differ only by a trailing digit. Get("DropsyHasCrank" + n) with n = 2
    /// reads DropsyHasCrank2; n = 3 names no property here and reaches a key that no property reads
    /// or writes.
    /// </summary>
    public static bool DropsyHasCrank1 { get { return GetFlag("DropsyHasCrank1"); } set { SetFlag("DropsyHasCrank1", value); } }
    public static bool DropsyHasCrank2 { get { return GetFlag("DropsyHasCrank2"); } set { SetFlag("DropsyHasCrank2", value); } }
    public static bool DropsyHasCrystals { get { return GetFlag("DropsyHasCrystals"); } set { SetFlag("DropsyHasCrystals", value); } }
    public static bool DropsyHasDirtySock { get { return GetFlag("DropsyHasDirtySock"); } set { SetFlag("DropsyHasDirtySock", value); } }
    public static bool DropsyHasGivenPendant { get { return GetFlag("DropsyHasGivenPendant"); } set { SetFlag("DropsyHasGivenPendant", value); } }
    public static bool DropsyHasListenedToSermon { get { return GetFlag("DropsyHasListenedToSermon"); } set { SetFlag("DropsyHasListenedToSermon", value); } }
    public static bool DropsyHasLiveFish { get { return GetFlag("DropsyHasLiveFish"); } set { SetFlag("DropsyHasLiveFish", value); } }
    public static bool DropsyHasMiracleCake { get { return GetFlag("DropsyHasMiracleCake"); } set { SetFlag("DropsyHasMiracleCake", value); } }
    public static bool DropsyHasPictureHalf2 { get { return GetFlag("DropsyHasPictureHalf2"); } set { SetFlag("DropsyHasPictureHalf2", value); } }
    public static bool DropsyHasPlacedDrawing { get { return GetFlag("DropsyHasPlacedDrawing"); } set { SetFlag("DropsyHasPlacedDrawing", value); } }
    public static bool DropsyHasPlacedSock { get { return GetFlag("DropsyHasPlacedSock"); } set { SetFlag("DropsyHasPlacedSock", value); } }
    public static bool DropsyHasRareAlbum { get { return GetFlag("DropsyHasRareAlbum"); } set { SetFlag("DropsyHasRareAlbum", value); } }
    public static bool DropsyHasShownID { get { return GetFlag("DropsyHasShownID"); } set { SetFlag("DropsyHasShownID", value); } }
    public static bool DropsyHasShownShamanPicture { get { return GetFlag("DropsyHasShownShamanPicture"); } set { SetFlag("DropsyHasShownShamanPicture", value); } }
    public static bool DropsyHasTakenJob { get { return GetFlag("DropsyHasTakenJob"); } set { SetFlag("DropsyHasTakenJob", value); } }
    /// <summary>
    /// The page flags run from 1 to 6 with the number last, so a loop can build them. For i = 4,
    /// Get("DropsyHasTomePage" + i) is the same read as DropsyHasTomePage4.
    /// </summary>
    public static bool DropsyHasTomePage1 { get { return GetFlag("DropsyHasTomePage1"); } set { SetFlag("DropsyHasTomePage1", value); } }
    public static bool DropsyHasTomePage2 { get { return GetFlag("DropsyHasTomePage2"); } set { SetFlag("DropsyHasTomePage2", value); } }
    public static bool DropsyHasTomePage3 { get { return GetFlag("DropsyHasTomePage3"); } set { SetFlag("DropsyHasTomePage3", value); } }
    public static bool DropsyHasTomePage4 { get { return GetFlag("DropsyHasTomePage4"); } set { SetFlag("DropsyHasTomePage4", value); } }
    public static bool DropsyHasTomePage5 { get { return GetFlag("DropsyHasTomePage5"); } set { SetFlag("DropsyHasTomePage5", value); } }
    public static bool DropsyHasTomePage6 { get { return GetFlag("DropsyHasTomePage6"); } set { SetFlag("DropsyHasTomePage6", value); } }
    public static bool DropsyHasUnwrappedCar { get { return GetFlag("DropsyHasUnwrappedCar"); } set { SetFlag("DropsyHasUnwrappedCar", value); } }
    public static bool DropsyHasWokenUp { get { return GetFlag("DropsyHasWokenUp"); } set { SetFlag("DropsyHasWokenUp", value); } }
    public static bool DropsyIsTired { get { return GetFlag("DropsyIsTired"); } set { SetFlag("DropsyIsTired", value); } }
    public static bool DropsyTalkedToDrummer { get { return GetFlag("DropsyTalkedToDrummer"); } set { SetFlag("DropsyTalkedToDrummer", value); } }
    public static bool EughhGotLost { get { return GetFlag("EughhGotLost"); } set { SetFlag("EughhGotLost", value); } }
    public static bool EughhRescued { get { return GetFlag("EughhRescued"); } set { SetFlag("EughhRescued", value); } }
    public static bool FinalTrainingComplete { get { return GetFlag("FinalTrainingComplete"); } set { SetFlag("FinalTrainingComplete", value); } }
    public static bool FirstTimeWakingUp { get { return GetFlag("FirstTimeWakingUp"); } set { SetFlag("FirstTimeWakingUp", value); } }
    public static bool FlowerpotHasBeenTaken { get { return GetFlag("FlowerpotHasBeenTaken"); } set { SetFlag("FlowerpotHasBeenTaken", value); } }
    public static bool FlowerpotHasFallen { get { return GetFlag("FlowerpotHasFallen"); } set { SetFlag("FlowerpotHasFallen", value); } }
    public static bool ForemanBoatTrip { get { return GetFlag("ForemanBoatTrip"); } set { SetFlag("ForemanBoatTrip", value); } }
    public static bool ForemanIsFollowingDropsy { get { return GetFlag("ForemanIsFollowingDropsy"); } set { SetFlag("ForemanIsFollowingDropsy", value); } }
    public static bool GameboyKidRanAway { get { return GetFlag("GameboyKidRanAway"); } set { SetFlag("GameboyKidRanAway", value); } }
    public static bool GaveDadCake { get { return GetFlag("GaveDadCake"); } set { SetFlag("GaveDadCake", value); } }
    public static bool GeneratorIsOn { get { return GetFlag("GeneratorIsOn"); } set { SetFlag("GeneratorIsOn", value); } }
    public static bool HomelessLadyHasEaten { get { return GetFlag("HomelessLadyHasEaten"); } set { SetFlag("HomelessLadyHasEaten", value); } }
    /// <summary>
    /// Every key in this run is "Hugged" followed by a name, so Get("Hugged" + "Dad") reads the
    /// HuggedDad property's flag. A name that is not one of these builds a key that none of these
    /// properties uses.
    /// </summary>
    public static bool HuggedAlienDude { get { return GetFlag("HuggedAlienDude"); } set { SetFlag("HuggedAlienDude", value); } }
    public static bool HuggedAnt { get { return GetFlag("HuggedAnt"); } set { SetFlag("HuggedAnt", value); } }
    public static bool HuggedBassist { get { return GetFlag("HuggedBassist"); } set { SetFlag("HuggedBassist", value); } }
    public static bool HuggedBirdman { get { return GetFlag("HuggedBirdman"); } set { SetFlag("HuggedBirdman", value); } }
    public static bool HuggedBouncer { get { return GetFlag("HuggedBouncer"); } set { SetFlag("HuggedBouncer", value); } }
    public static bool HuggedClownCar { get { return GetFlag("HuggedClownCar"); } set { SetFlag("HuggedClownCar", value); } }
    public static bool HuggedCop { get { return GetFlag("HuggedCop"); } set { SetFlag("HuggedCop", value); } }
    public static bool HuggedCostumeShopOwner { get { return GetFlag("HuggedCostumeShopOwner"); } set { SetFlag("HuggedCostumeShopOwner", value); } }
    public static bool HuggedDad { get { return GetFlag("HuggedDad"); } set { SetFlag("HuggedDad", value); } }
    public static bool HuggedDrummer { get { return GetFlag("HuggedDrummer"); } set { SetFlag("HuggedDrummer", value); } }
    public static bool HuggedFlowerGirl { get { return GetFlag("HuggedFlowerGirl"); } set { SetFlag("HuggedFlowerGirl", value); } }
    public static bool HuggedForeman { get { return GetFlag("HuggedForeman"); } set { SetFlag("HuggedForeman", value); } }
    public static bool HuggedFridge { get { return GetFlag("HuggedFridge"); } set { SetFlag("HuggedFridge", value); } }
    public static bool HuggedGnome { get { return GetFlag("HuggedGnome"); } set { SetFlag("HuggedGnome", value); } }
    public static bool HuggedHydrantBot { get { return GetFlag("HuggedHydrantBot"); } set { SetFlag("HuggedHydrantBot", value); } }
    public static bool HuggedNurse { get { return GetFlag("HuggedNurse"); } set { SetFlag("HuggedNurse", value); } }
    public static bool HuggedPreacher { get { return GetFlag("HuggedPreacher"); } set { SetFlag("HuggedPreacher", value); } }
    public static bool HuggedRCVBros { get { return GetFlag("HuggedRCVBros"); } set { SetFlag("HuggedRCVBros", value); } }
    public static bool HuggedRecordStoreClerk { get { return GetFlag("HuggedRecordStoreClerk"); } set { SetFlag("HuggedRecordStoreClerk", value); } }
    public static bool HuggedSadTree { get { return GetFlag("HuggedSadTree"); } set { SetFlag("HuggedSadTree", value); } }
    public static bool HuggedShaman { get { return GetFlag("HuggedShaman"); } set { SetFlag("HuggedShaman", value); } }
    public static bool HuggedSnackGuard { get { return GetFlag("HuggedSnackGuard"); } set { SetFlag("HuggedSnackGuard", value); } }
    public static bool HuggedSpaceMom { get { return GetFlag("HuggedSpaceMom"); } set { SetFlag("HuggedSpaceMom", value); } }
    public static bool HuggedVocalist { get { return GetFlag("HuggedVocalist"); } set { SetFlag("HuggedVocalist", value); } }
    public static bool JunkHelperHasSkeleton { get { return GetFlag("JunkHelperHasSkeleton"); } set { SetFlag("JunkHelperHasSkeleton", value); } }
    public static bool JunkKingIsYelling { get { return GetFlag("JunkKingIsYelling"); } set { SetFlag("JunkKingIsYelling", value); } }
    public static bool JunkSoupFinished { get { return GetFlag("JunkSoupFinished"); } set { SetFlag("JunkSoupFinished", value); } }
    public static bool JunkyardGateOpen { get { return GetFlag("JunkyardGateOpen"); } set { SetFlag("JunkyardGateOpen", value); } }
    public static bool LabDoorUnlocked { get { return GetFlag("LabDoorUnlocked"); } set { SetFlag("LabDoorUnlocked", value); } }
    public static bool LabVentGrateFallen { get { return GetFlag("LabVentGrateFallen"); } set { SetFlag("LabVentGrateFallen", value); } }
    public static bool MetDad { get { return GetFlag("MetDad"); } set { SetFlag("MetDad", value); } }
    /// <summary>
    /// These keys begin with "Mine", not "DropsyHas". They are separate from DropsyHasCrank1 and
    /// DropsyHasCrank2, and setting one pair leaves the other pair as it was.
    /// </summary>
    public static bool MineUsedCrank1 { get { return GetFlag("MineUsedCrank1"); } set { SetFlag("MineUsedCrank1", value); } }
    public static bool MineUsedCrank2 { get { return GetFlag("MineUsedCrank2"); } set { SetFlag("MineUsedCrank2", value); } }
    public static bool MousyRescued { get { return GetFlag("MousyRescued"); } set { SetFlag("MousyRescued", value); } }
    public static bool MutantBirdHasSnackCakes { get { return GetFlag("MutantBirdHasSnackCakes"); } set { SetFlag("MutantBirdHasSnackCakes", value); } }
    public static bool OpeningNight { get { return GetFlag("OpeningNight"); } set { SetFlag("OpeningNight", value); } }
    public static bool PlacedStatuePiece4 { get { return GetFlag("PlacedStatuePiece4"); } set { SetFlag("PlacedStatuePiece4", value); } }
    public static bool PoliceChase { get { return GetFlag("PoliceChase"); } set { SetFlag("PoliceChase", value); } }
    public static bool PreacherHasChanged { get { return GetFlag("PreacherHasChanged"); } set { SetFlag("PreacherHasChanged", value); } }
    public static bool RCBrothersReunited { get { return GetFlag("RCBrothersReunited"); } set { SetFlag("RCBrothersReunited", value); } }
    public static bool RecordClerkImpressed { get { return GetFlag("RecordClerkImpressed"); } set { SetFlag("RecordClerkImpressed", value); } }
    public static bool ShamanIsScared { get { return GetFlag("ShamanIsScared"); } set { SetFlag("ShamanIsScared", value); } }
    public static bool TVIsOn { get { return GetFlag("TVIsOn"); } set { SetFlag("TVIsOn", value); } }
    /// <summary>
    /// Here the number sits in the middle of the key, unlike DropsyHasTomePage1..6. For page 3 the
    /// key is "TomePage" + 3 + "Placed", giving "TomePage3Placed"; appending the number at the end
    /// would build a different key.
    /// </summary>
    public static bool TomePage1Placed { get { return GetFlag("TomePage1Placed"); } set { SetFlag("TomePage1Placed", value); } }
    public static bool TomePage2Placed { get { return GetFlag("TomePage2Placed"); } set { SetFlag("TomePage2Placed", value); } }
    public static bool TomePage3Placed { get { return GetFlag("TomePage3Placed"); } set { SetFlag("TomePage3Placed", value); } }
    public static bool TomePage4Placed { get { return GetFlag("TomePage4Placed"); } set { SetFlag("TomePage4Placed", value); } }
    public static bool TomePage5Placed { get { return GetFlag("TomePage5Placed"); } set { SetFlag("TomePage5Placed", value); } }
    public static bool TomePage6Placed { get { return GetFlag("TomePage6Placed"); } set { SetFlag("TomePage6Placed", value); } }
    /// <summary>
    /// These keys start with "Trained". They are distinct from the "... Is Available" keys that the
    /// companion classes read through Get, so setting TrainedMousy does not make Mousy available.
    /// </summary>
    public static bool TrainedBirdy { get { return GetFlag("TrainedBirdy"); } set { SetFlag("TrainedBirdy", value); } }
    public static bool TrainedEughh { get { return GetFlag("TrainedEughh"); } set { SetFlag("TrainedEughh", value); } }
    public static bool TrainedMousy { get { return GetFlag("TrainedMousy"); } set { SetFlag("TrainedMousy", value); } }
    public static bool TramAtJunkyard { get { return GetFlag("TramAtJunkyard"); } set { SetFlag("TramAtJunkyard", value); } }
}
