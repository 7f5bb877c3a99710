/*
 * Decides whether an achievement is complete: the tracked value for its type must reach the
 * entry's arg.
 */
using UnityEngine;

public class AchievementData : ClientData<int, AchievementDataEntry>
{
    static public bool IsCompleteAchievement(int entry)
    {
        AchievementDataEntry data = DataManager.instance.achievementData.GetData(entry);
        // An unknown entry counts as incomplete.
        if(data == null)
            return false;
        int value = DataManager.instance.GetAchievementValue(data.achievementType);
        return value >= data.arg;
    }
}
