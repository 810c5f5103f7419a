/// <summary>
/// Tutorial steps in the order a player meets them; each screen's steps are consecutive. 0 is a new
/// player's progress and -1 a finished tutorial.
/// </summary>
public enum TutorialState
{
    // Main screen
    WELCOM = 6,
    WELCOM2,
    FEED_MESSAGE1,
    FEED_TUTORIAL1,
    FEED_ANIMATION,
    FEED_MESSAGE2,
    FEED_MESSAGE3,
    SWIPE_MESSAGE1,
    SWIPE2,
    WAITING_MESSAGE1,
    WAITING2,
    WAITING3,
    WAITING4,
    WAITING_MESSAGE2,
    WORLD_MESSAGE1,
    WORLD_MESSAGE2,

    // World map
    WorldMapMessage1,
    WorldMapMessage2,
    WorldMapTutorial1,
    WorldMapMessage3,
    ElementChart,
    WorldMapMessage4,
    WorldMapTutorial2,

    // Battle
    ATTACK_TUTORIAL,
    ATTACK1_MESSAGE,
    ATTACK1,
    SWAP_MESSAGE,
    SWAP_TUTORIAL,
    ATTACK2,
    POWERBAR_MESSAGE,
    POWERBAR_MESSAGE2,
    SKILL_TUTORIAL,
    SKILL_WAIT,
    ATTACK2_MESSAGE,
    ATTACK3,
    ATTACK3_MESSAGE,
    ATTACK4,
    LOST_MESSAGE,
    LOST_MAIN,

    // Main screen
    EVOLVE1,
    EVOLVE_MESSAGE1,
    EVOLVE_TUTORIAL1,
    EVOLVE_MESSAGE4,
    EVOLVE_MESSAGE5,

    // Gachapon
    GACHAPON1,
    GACHAPON2,
    GACHAPON3,
    GACHAPON4,
    GACHAPON5,

    // Main screen
    EVOLVE_MESSAGE6,
    EVOLVE_TUTORIAL3,
    EVOLVE_TUTORIAL4,
    EVOLVE_TUTORIAL5,
    EVOLVE3,
    EVOLVE_MESSAGE7,
    EVOLVE_TUTORIAL6,
    EVOLVE_END3,
    EVOLVE_END4,

    // Monster inventory
    PartyMessage1,
    PartyMessage2,
    PartyTutorial,
    PartyMessage3,
    EquipMessage1,
    EquipTutorial1,
    WaitEquip,
    EquipMessage2,
    EquipTutorial2,
    EquipMessage3,
    EquipTutorial3,
    EquipTutorial4,
    EquipTutorial5,
    WorldMapMessage,
    WorldMap,

    // Battle
    ATTACK5,
    WIN_MESSAGE,
    WIN_MAIN,

    // Main screen
    END1,
    END2,
    END3,

    Done
}
