using SpitfireApi;
using TorroVel;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
    // called before the stage goes up, so this is the stage just completed
    public void TutorialStageComplete()
    {
        LogEvent("tutorial", "stageComplete", Core_Merge.TutorialManager.Stage);
    }

    public void UnlockedRunner()
    {
        LogEvent("merge", "newRunner", Core_Merge.UnlockManager.HighestLevelCreated);
    }

    public void ReachLevel()
    {
        LogEvent("xp", "reachLevel", Core_Merge.XPManager.CurrentLevel);
    }

    // the events go to the game server through Spitfire, which keeps them until they are sent
    private void LogEvent(string screen, string element, int value)
    {
        Spitfire.Instance.VelronoEvents.LogEvent(VelronoEventType.GuiInteraction, screen, element, value.ToString());
    }
}
