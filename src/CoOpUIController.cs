/*
 * Adds a score refresh that accepts two scores and times, yet only prints.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoOpUIController : UIController
{
    public void RefreshUIScores(int playerOneScore, int playerTwoScore, float playerOneResponseTime, float playerTwoResponseTime)
    {
        print("Capture scores");
    }
}
