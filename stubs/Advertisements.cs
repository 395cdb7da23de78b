// Stand-in for the mobile ad plug-in: it shows no ad, only logs that one would be shown.
public class Advertisements
{
    public static readonly Advertisements Instance = new Advertisements();

    public void ShowInterstitial()
    {
        UnityEngine.Debug.Log("Interstitial ad");
    }
}
