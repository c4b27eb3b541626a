// Stand-in for the phone's haptics (iOSHapticController): records the last impact instead of
// vibrating.
public class iOSHapticController
{
    public static iOSHapticController instance { get; } = new iOSHapticController();

    public string lastImpact;
    public void TriggerImpactLight() { lastImpact = "Light"; }
    public void TriggerImpactMedium() { lastImpact = "Medium"; }
    public void TriggerImpactHeavy() { lastImpact = "Heavy"; }
}
