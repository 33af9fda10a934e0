/*
 * Drives one location marker on the map: which activity icon it shows, its scale-in and scale-out
 * animation, and passing a click to the activity registered there. Init hooks up the child
 * buttons, disables them, restores the icon and activity name recorded in the saved map state, and
 * then clears the activity. Once an activity registers through RegisterMissionAtLocation,
 * TransitionIconToCurrentState compares it with the restored name and swaps, shows or hides the
 * icon with animation. locationInTransition is true while those animations run, and
 * GetButtonsEnabled reports whether any icon is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MapLocation : MonoBehaviour 
{
    public bool locationVisited;
    /// <summary>
    /// When true, a location that loses its activity hides its icon at once instead of scaling it
    /// down.
    /// </summary>
    public bool instantHide;

    public bool locationInTransition { get; private set; }
    public bool locationOccupied {get {return (mapActivity != null);}}

    public MapActivityLocation mapActivity { get; protected set; }

    public Transform scaleAnimTransform;

    public Transform fxLocation;
    public UIButtonSimpleAnim buttonMainMission;
    public UIButtonSimpleAnim buttonTalentTerminal;
    public UIButtonSimpleAnim buttonJusticeStation;
    public UIButtonSimpleAnim buttonBroadcastTower;
    public UIButtonSimpleAnim buttonArmoury;
    public UIButtonSimpleMapCharacter buttonCharacterIcon;

    public bool useVisitedIcon = true;

    public Text levelLabel;
    private UIButtonSimpleAnim[] allButtons;
    private MapActivityLocation.ActivityIconType activityIconDisplayed;
    /// <summary>
    /// Name of the activity whose icon is currently shown; an empty string means none.
    /// </summary>
    private string lastTimeLoadedActivityName;

    public void Init(MapMissionSequence.MapState mapState)
    {
        // Every child button, of any icon type, calls Clicked, so all icons share one click path.
        allButtons = GetComponentsInChildren<UIButtonSimpleAnim>();
        for (int i = 0; i < allButtons.Length; i++)
        {
            allButtons[i].clickEvents += Clicked;
        }
        // Buttons start non-interactable until SetButtonsEnabled(true) is called.
        SetButtonsEnabled(false);

        activityIconDisplayed = MapActivityLocation.ActivityIconType.None;
        lastTimeLoadedActivityName = "";
        if (mapState != null)
        {
            for (int i = 0; i < mapState.activeMapLocations.Count; i++)
            {
                // The saved state holds parallel lists keyed by the location's object name; index
                // i in each list belongs to the same location, and the first match wins.
                if (mapState.activeMapLocations[i] == name)
                {
                    activityIconDisplayed = (MapActivityLocation.ActivityIconType)mapState.activeMapLocationsIconType[i];
                    lastTimeLoadedActivityName = mapState.activeMapLocationsMissionName[i];
                    break;
                }
            }
        }
        // Restoring the saved icon lets TransitionIconToCurrentState animate only what changed
        // since the map was last shown.
        SetIconFromType(activityIconDisplayed);

        if (levelLabel != null)
        {
            levelLabel.gameObject.SetActive(false);
        }

        // mapActivity is cleared even when the saved state had a name, so the location counts as
        // unoccupied until an activity registers.
        mapActivity = null;
    }

    public IEnumerator TransitionIconToCurrentState()
    {
        if (mapActivity)
        {
            if (levelLabel)
            {
                levelLabel.gameObject.SetActive(true);
            }

            // Nothing animates when the registered activity has the same name as the one whose
            // icon is already shown.
            if (lastTimeLoadedActivityName != mapActivity.name)
            {
                lastTimeLoadedActivityName = mapActivity.name;
                // With no icon shown, the new one only scales up; otherwise the old one scales
                // down first and is then replaced.
                if (activityIconDisplayed == MapActivityLocation.ActivityIconType.None)
                {
                    SetIconFromType(mapActivity.activityIconType);
                    yield return StartCoroutine(ScaleUp(0f));
                    yield return new WaitForSeconds(0.1f);
                } else
                {
                    yield return StartCoroutine(ScaleDownAndDisableIcons(0f, false));
                    SetIconFromType(mapActivity.activityIconType);
                    yield return StartCoroutine(ScaleUp(0f));
                    yield return new WaitForSeconds(0.1f);
                }
            }
        } else
        {
            if (levelLabel)
            {
                levelLabel.gameObject.SetActive(false);
            }

            // An empty location whose icon is still showing has it removed; the name is cleared so
            // that a later registration of the same activity scales it back in.
            if (activityIconDisplayed != MapActivityLocation.ActivityIconType.None)
            {
                lastTimeLoadedActivityName = "";
                yield return StartCoroutine(ScaleDownAndDisableIcons(0f, instantHide));
                yield return new WaitForSeconds(0.1f);
            }   
        }
    }

	public void Clicked()
	{
		// An icon still shown from the last visit may hold no activity until its transition hides it.
		if (mapActivity == null) return;
		// All location buttons are disabled before launching, so a second click cannot launch
		// again while the activity starts.
		MapMasterControl.instance.chapterSequence.SetLocationButtonsEnabled(false);
		mapActivity.LaunchActivity();
	}

    public void RegisterMissionAtLocation(MapActivityLocation mapActivity)
    {
        this.mapActivity = mapActivity;
    }

    public void SetIconFromType(MapActivityLocation.ActivityIconType type)
    {
        buttonMainMission.gameObject.SetActive(type == MapActivityLocation.ActivityIconType.Level);
        buttonTalentTerminal.gameObject.SetActive(type == MapActivityLocation.ActivityIconType.TalentTerminal);
        buttonJusticeStation.gameObject.SetActive(type == MapActivityLocation.ActivityIconType.JusticeStation);
        buttonBroadcastTower.gameObject.SetActive(type == MapActivityLocation.ActivityIconType.BroadcastTower);
        buttonArmoury.gameObject.SetActive(type == MapActivityLocation.ActivityIconType.Armoury);
        // The character icon stays active for every type, None included, and is set up from the
        // type.
        buttonCharacterIcon.gameObject.SetActive(true);		

        buttonCharacterIcon.SetupFromActivityType(type);

        activityIconDisplayed = type;
    }

    IEnumerator ScaleDownAndDisableIcons(float delay, bool instant)
    {
        if (!instant)
        {
            locationInTransition = true;

            yield return new WaitForSeconds(delay);

            scaleAnimTransform.localScale = Vector3.one;

            Vector3 startScale = Vector3.one;
            Vector3 endScale = Vector3.zero;

            float lerp = 0f;
            // 1 / 0.15 makes the scale-down last about 0.15 s whatever the frame rate; ScaleUp
            // uses 0.25 s with an ease-out curve.
            float scaleSpeed = 1 / 0.15f;
            while (lerp < 1f)
            {
                lerp = Mathf.Clamp01(lerp + Time.deltaTime * scaleSpeed);

                scaleAnimTransform.localScale = Vector3.Lerp(startScale, endScale, lerp);

                yield return null;
            }
        }

        // With instant set, the flag is never raised, and only this icon reset and the flag clear
        // run.
        SetIconFromType(MapActivityLocation.ActivityIconType.None);

        locationInTransition = false;
    }

    IEnumerator ScaleUp(float delay)
    {
        locationInTransition = true;

        scaleAnimTransform.localScale = Vector3.zero;

        yield return new WaitForSeconds(delay);

        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;

        float lerp = 0f;
        float scaleSpeed = 1 / 0.25f;
        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * scaleSpeed);

            float t = EaseHelper.GetTweenValue(0f, 1f, lerp, EaseHelper.EaseType.easeOutCirc, false);
            scaleAnimTransform.localScale = Vector3.Lerp(startScale, endScale, t);

            yield return null;
        }

        // A new-location effect plays at fxLocation each time a scale-up completes.
        TriggerStandard fx = UITransitionMap.instance.GetNewLocationFX();
        fx.transform.position = fxLocation.position;
        fx.Activate();

        locationInTransition = false;
    }

	public void SetButtonsEnabled(bool isEnabled)
	{
		for (int i = 0; i < allButtons.Length; i++)
		{
			allButtons[i].interactable = isEnabled;
		}
	}

    public bool GetButtonsEnabled()
    {
        // Reports whether an icon is shown, not the interactable state that SetButtonsEnabled
        // sets.
        return (activityIconDisplayed != MapActivityLocation.ActivityIconType.None);
    }
}
