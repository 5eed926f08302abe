// Stand-in for the Flurry analytics plug-in: nothing is sent anywhere; each event is printed with
// its name/value pairs.
using System.Collections.Generic;
using UnityEngine;

public class FlurryController
{
    public enum EventID
    {
        NoOfLoss,
        NumberOfRounds,
        PlayerSkin,
        GameMode,
        CompletedRounds,
        ShareButton
    }

    public static readonly FlurryController Instance = new FlurryController();

    public void PostEvent(EventID eventID, bool timed, string[] parameters)
    {
        List<string> pairs = new List<string>();
        for (int i = 0; i + 1 < parameters.Length; i += 2)
        {
            pairs.Add(parameters[i] + "=" + parameters[i + 1]);
        }
        MonoBehaviour.print("Flurry " + eventID + ": " + string.Join(", ", pairs));
    }
}
