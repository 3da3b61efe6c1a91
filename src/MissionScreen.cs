using GTA;

namespace ThePayday
{
    /// <summary>
    /// Shows a heist's passed or failed screen with the figures it is handed. It pays nothing: the
    /// callers pay the player before or after it.
    /// </summary>
    public class MissionScreen
    {
        // Indexed by heist id: 1 Fleeca, 2 Paleto, 3 Pacific Standard, 4 Jewel Store, 5 Union Depository.
        private static readonly string[] HeistNames = { "", "The Fleeca Heist", "The Paleto Job", "The Pacific Standard", "The Jewel Store Job", "The Union Depository" };

        public void SetPass(string title, int playerCut, int crewCut, string failReason, int crewAlive, int heistTime, int heistId)
        {
            UI.Notify("~g~" + HeistNames[heistId] + " Passed~w~ " + title);
            ShowFigures(playerCut, crewCut, crewAlive, heistTime);
        }

        public void SetFail(string title, int playerCut, int crewCut, string failReason, int crewAlive, int heistTime, int heistId)
        {
            UI.Notify("~r~" + HeistNames[heistId] + " Failed~w~ : " + failReason + " " + title);
            ShowFigures(playerCut, crewCut, crewAlive, heistTime);
        }

        private void ShowFigures(int playerCut, int crewCut, int crewAlive, int heistTime)
        {
            UI.Notify("Your cut : $" + playerCut.ToString("N0") + " || Crew cut : $" + crewCut.ToString("N0"));
            UI.Notify("Crew alive : " + crewAlive + " || Heist time : " + heistTime);
        }
    }
}
