/*
 * Points the map target UI at the refinery or first-landing locator's world position with a fixed
 * label, passing null and 0 for the remaining arguments.
 */
using UnityEngine;

public class ShowLocationInfoEventHelper : MonoBehaviour
{
    
    public Transform refineryLocator;
    public Transform firstLandingLocator;
    

    public void ShowRefinery()
    {
        UIMapTarget.instance.Activate(refineryLocator.position, "Rinehart Refinery", null, 0f);
    }

    public void ShowFirstLanding()
    {
        UIMapTarget.instance.Activate(firstLandingLocator.position, "First Landing", null, 0f);
    }
}
