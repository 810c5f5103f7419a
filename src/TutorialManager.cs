/*
 * Holds the tutorial step shared by all tutorial scenes as a static integer, loaded from
 * PlayerPrefsManager the first time the class is used. -1 means finished and 0 is the start. The
 * setter only changes memory, while ResetTutorial and CompleteTutorial also write the value back.
 */
using UnityEngine;

public class TutorialManager
{
    public const string DUNGEON_ID = "dg_tutorial";

    public static Element favouriteElement;

    private static int tutorialProgress;
    public static int TutorialProgress
    {
        get { return tutorialProgress; }
        set { tutorialProgress = value; }
    }

    static TutorialManager()
    {
        // Runs once before the first access, so every scene starts from the saved step.
        tutorialProgress = PlayerPrefsManager.GetTutorialProgress();
    }

    public static bool TutorialDone()
    {
        if (tutorialProgress == -1)
        {
            return true;
        }

        return false;
    }

    public static Monster[] GetTutorialCharacters()
    {
        TutorialConfig config = Resources.Load<TutorialConfig>("Data/Config/TutorialConfig");
        // Fixed size of three: more config entries would overflow the array, and fewer leave null
        // entries at the end.
        Monster[] monsters = new Monster[3];
        int i = 0;
        foreach (PredefinedMonster monster in config.battleMonsterList)
        {
            monsters[i] = MonsterFactory.CreateMonster(monster);
            i++;
        }
        return monsters;
    }

    public static void ResetTutorial()
    {
        tutorialProgress = 0;
        PlayerPrefsManager.SetTutorialProgress(tutorialProgress);
    }

    public static void CompleteTutorial()
    {
        tutorialProgress = -1;
        PlayerPrefsManager.SetTutorialProgress(tutorialProgress);
    }
}
