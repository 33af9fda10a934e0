/*
 * Drives one conversation panel. Populate starts a coroutine that waits out two end-of-frame
 * points and then applies a DialogueLine in a fixed order: show the panel, then set the portrait,
 * speech bubble, zoom preset, background, mask, animation, music and movie background. A portrait
 * is either a prefab instantiated under the portrait image, for character keys listed as
 * full-body, or a sprite loaded by name. The panel shares state with the DialogueController2
 * singleton: it closes the other panels the singleton holds on a clear-all line and hands movie
 * backgrounds to it. isActivated links Populate and CloseIfOpen, so a close during the wait skips
 * the pending populate.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class DialoguePanel : MonoBehaviour
{
    public string id;

    /// <summary>
    /// Named zoom presets for the portrait image. PortraitZoomPresetHelper fills them in the editor
    /// and SetPositionMacro applies them.
    /// </summary>
    public List<PortraitPos> portraitPositions;
    [System.Serializable]
    public class PortraitPos
    {
        public string id;
        public Vector3 localPos;
        public Vector3 localScale;
        public Quaternion localRot;
        public float pixelWidth;
        public float pixelHeight;

        /// <summary>
        /// Snapshots a RectTransform's local position, scale, rotation and sizeDelta, so
        /// SetPositionMacro can restore all of them later.
        /// </summary>
        public PortraitPos(string a_id, RectTransform trans)
        {
            id = a_id;
            localPos = trans.localPosition;
            localScale = trans.localScale;
            localRot = trans.localRotation;
            pixelWidth = trans.sizeDelta.x;
            pixelHeight = trans.sizeDelta.y;
        }
    }

    public Text text;
    public Text charNameText;

    public Image portraitImage;

    /// <summary>
    /// The full-body portrait instance currently parented under portraitImage. Its name is the
    /// prefab name without "(Clone)", which lets ShowPortraitRoutine tell whether the same portrait
    /// is already shown.
    /// </summary>
    DialoguePanelPortraitAsset currentPortraitAsset;

    /// <summary>
    /// Used only for sprite portraits; full-body prefabs are loaded from a fixed "Portraits/" path.
    /// </summary>
    public string imageResourcePrefix = "Portraits/";

    /// <summary>
    /// Scene objects switched on and off by exact name when useOmniBackgrounds is off; when it is
    /// on, all of them are hidden.
    /// </summary>
    public List<GameObject> backgrounds;

    /// <summary>
    /// Sprite sets looked up by id when useOmniBackgrounds is on.
    /// </summary>
    public List<BackgroundLookup> backgroundData; 
    public Image panelBackgroundImage;
    public Image panelForegroundImage;
    public Image panelBloomImage;

    /// <summary>
    /// Checked by name, ignoring case, before backgroundData. A match hides the three panel images.
    /// </summary>
    public List<GameObject> specialCaseBackgrounds;

    public Mask mask;

    /// <summary>
    /// When set, SetForeground leaves the sibling order alone.
    /// </summary>
    public bool depthLocked;

    /// <summary>
    /// Replaces a background key of "Default", in any case, but only when omni backgrounds are off.
    /// </summary>
    public string defaultBackground;
    public string showPortraitAnim;
    public string hidePortraitAnim;

    /// <summary>
    /// Inspector list searched by id. It is separate from speechBubbles, which holds the
    /// SpeechBubble components found among the children at Awake.
    /// </summary>
    public SpeechBubbleLookup[] speechBubbleRefs;

    /// <summary>
    /// FormerlySerializedAs keeps values that were saved under the old field name.
    /// </summary>
    [FormerlySerializedAs("useImageBackgrounds")] public bool useOmniBackgrounds;


    /// <summary>
    /// private references
    /// </summary>
    #region
    UITransitionElement transition;
    Canvas canvas;
    public Animator animator;
    SimpleLerpHelper portraitLerp;
    
    SpeechBubble[] speechBubbles;

    /// <summary>
    /// Set by Populate and cleared by CloseIfOpen; PopulateRoutine checks it after its waits.
    /// </summary>
    bool isActivated;

    #endregion


    private void Awake()
    {
        // Runs once. GetComponentsInChildren skips inactive objects by default, so only bubbles
        // active at Awake are found.
        speechBubbles = GetComponentsInChildren<SpeechBubble>();

        transition= GetComponent<UITransitionElement>();
        canvas = GetComponent<Canvas>();
        animator = GetComponent<Animator>();
        // Without a portrait image, portraitLerp stays null and PlayAnimation returns early.
        if (portraitImage)
        {
            portraitLerp = portraitImage.GetComponent<SimpleLerpHelper>();
        }

    }

    /// <summary>
    /// Activate the required data (text, disable voice bubbles, etc) for a line of dialogue.
    /// </summary>
    /// <param name="line"></param>
    public void Populate(DialogueLine line)
    {
        // Set before the coroutine starts, so a CloseIfOpen during the wait can cancel the
        // populate.
        isActivated = true;
        StartCoroutine(PopulateRoutine(line));
    }

    public SpeechBubble GetSpeechBubbleFromLookup(string id)
    {
        // Linear search: the first entry with a matching id wins, and no match returns null.
        for(int i = 0; i < speechBubbleRefs.Length; i++)
        {
            if(speechBubbleRefs[i].id == id)
            {
                return speechBubbleRefs[i].bubble;
            }
        }
        return null;
    }

    /// <summary>
    /// The populate routine is to allow some time for measurements to get sorted out
    /// </summary>
    /// <param name="line"></param>
    /// <returns></returns>
    IEnumerator PopulateRoutine(DialogueLine line)
    {
        // Two end-of-frame waits: the bubble is shrunk after the first, and the rest of the line
        // is applied after the second.
        yield return new WaitForEndOfFrame();
        //first, pre-emptively hide the speech bubble because it has bugs
        SpeechBubble bubble = GetSpeechBubbleFromLookup(line.BubbleStyle);
        if(bubble != null)
        {
            // Scaled almost to zero rather than disabled, so the bubble stays active but is
            // effectively invisible.
            bubble.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        }

        yield return new WaitForEndOfFrame();

        // A CloseIfOpen during the waits clears the flag, so a panel closed in the meantime is not
        // reopened.
        if (isActivated)
        {
            transition.Activate();

            ShowPortrait(line.CharacterPortrait, line.CharacterEmotion);

            SetText(line.Dialogue, line.CharacterName, line.BubbleStyle);

            SetPositionMacro(line.ZoomPreset);

            SetBackground(line.Background);

            Masked(line.Masked);

            HandleClearAll(line.ClearAll);

            // Runs after SetPositionMacro, so the lerp starts from the preset position. It also
            // replaces any lerp that the show-portrait animation started, because DoLerp and
            // StopLerp stop the helper's running coroutines.
            PlayAnimation(line.Animation);

            HandleMusic(line.Music);

            HandleMovieBackground(line.MovieBackground);

            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("ConvoWhoosh");
        }
    }

    /// <summary>
    /// maskingEnabled overrides the line: when it is false, the mask is always off. Both the Mask
    /// and its Image are toggled, so no mask graphic shows while unmasked.
    /// </summary>
    internal void Masked(bool masked)
    {
        if (maskingEnabled == false)
        {
            masked = false;
        }

        if (mask)
        {
            mask.enabled = masked;
            mask.GetComponent<Image>().enabled = masked;
        }
    }

    public void ResetAndStopAnims()
    {
        // Resets the portrait only if a lerp is running; the flag on the controller is cleared
        // either way.
        portraitLerp.ResetAndStopLerp();
    }

    /// <summary>
    /// Searches the children found at Awake, unlike GetSpeechBubbleFromLookup, which uses
    /// speechBubbleRefs.
    /// </summary>
    public SpeechBubble GetSpeechBubble(string a_id)
    {
        for (int i = 0; i < speechBubbles.Length; i++)
        {
            if(speechBubbles[i].id == a_id)
            {
                return speechBubbles[i];
            }
        }

        return null;
    }

    private void HandleClearAll(bool clearAll)
    {
        if (clearAll == false)
        {
            return;
        }

        // Closes every other panel registered with the controller. This panel is skipped, so the
        // line being shown stays open.
        foreach (KeyValuePair<string, DialoguePanel> kvp in DialogueController2.instance.panels)
        {
            if (kvp.Value == this)
            {
                continue;
            }

            kvp.Value.CloseIfOpen();
        }
    }

    internal void ShowPortrait(string portraitCharacter, string portraitEmotion)
    {
        // An empty character key, or "HIDE" anywhere in either key, hides the portrait.
        // portraitEmotion must be non-null, because Contains is called on it.
        if (string.IsNullOrEmpty(portraitCharacter) || portraitEmotion.Contains("HIDE") || portraitCharacter.Contains("HIDE"))
        {
            StartCoroutine(HidePortraitRoutine());
        }
        else
        {
            StartCoroutine(ShowPortraitRoutine(portraitCharacter, portraitEmotion));
        }
    }
    internal void HidePortrait()
    {
        StartCoroutine(HidePortraitRoutine());
    }
    #region
    /// <summary>
    /// Contains no yield before the end, so the hide is complete by the time StartCoroutine
    /// returns.
    /// </summary>
    IEnumerator HidePortraitRoutine()
    {
        if (string.IsNullOrEmpty(hidePortraitAnim) == false)
        {
            PlayAnimation(hidePortraitAnim);
        }

        portraitImage.enabled = false;
        
        if (currentPortraitAsset)
        {
            //make sure whatever the last one was is not still sitting around
            DestroyImmediate(currentPortraitAsset.gameObject);
        }

        yield return null;
    }

    IEnumerator ShowPortraitRoutine(string portraitCharacter, string portraitEmotion)
    {
        if (string.IsNullOrEmpty(showPortraitAnim) == false)
        {
            PlayAnimation(showPortraitAnim);
        }

        // Full-body keys use a prefab child in place of the sprite, so the Image itself is
        // disabled.
        if (UseFullBodyComponent(portraitCharacter, portraitEmotion))
        {
            portraitImage.enabled = false;
            // Example: character "A" with emotion "B" gives the name "A_B", which is loaded from
            // "Portraits/A/A_B".
            string newPortraitName = portraitCharacter + "_" + portraitEmotion;
            bool instantiateNewAsset = true;
            if (currentPortraitAsset != null)
            {
                // The same portrait already on screen is kept instead of rebuilt. A different one
                // is destroyed immediately, so two never overlap.
                if (currentPortraitAsset.name == newPortraitName)
                {
                    instantiateNewAsset = false;
                }
                else
                {
                    DestroyImmediate(currentPortraitAsset.gameObject);
                }
            }

            if (instantiateNewAsset)
            {
                string path = "Portraits/" + portraitCharacter + "/" + newPortraitName;
                DialoguePanelPortraitAsset asset = Resources.Load<DialoguePanelPortraitAsset>(path);

                if (asset != null)
                {
                    currentPortraitAsset = Instantiate(asset);
                    // Removing "(Clone)" makes the name equal newPortraitName, which the reuse
                    // check compares on the next call.
                    currentPortraitAsset.name = currentPortraitAsset.name.Replace("(Clone)", "");
                    // Parented under the portrait image and reset to identity, so the zoom preset
                    // applied to portraitImage also places the prefab.
                    currentPortraitAsset.transform.SetParent(portraitImage.transform);
                    currentPortraitAsset.transform.localPosition = Vector3.zero;
                    currentPortraitAsset.transform.localRotation = Quaternion.identity;
                    currentPortraitAsset.transform.localScale = Vector3.one;
                }
                else
                {
                    // On a failed load, only the path is logged and the disabled Image shows
                    // nothing.
                    Debug.LogError("Tried to Instantiate: " + path);
                }
            }
        }
        else
        {
            if (currentPortraitAsset)
            {
                //make sure whatever the last one was is not still sitting around
                DestroyImmediate(currentPortraitAsset.gameObject);
            }

            portraitImage.enabled = true;
            // Example: prefix "Portraits/", character "A" and emotion "B" give "Portraits/A_B". A
            // missing sprite makes Resources.Load return null, which clears the Image's sprite.
            string newSpritePath = imageResourcePrefix + portraitCharacter + "_" + portraitEmotion;
            portraitImage.sprite = Resources.Load<Sprite>(newSpritePath);
            // Sizes the Image to the sprite. During Populate, SetPositionMacro runs afterwards and
            // overwrites sizeDelta when the preset exists.
            portraitImage.SetNativeSize();
        }

        yield return null;
    }

    #endregion
    /// <summary>
    /// Deactivates every referenced bubble whose id differs from except. Passing "" hides every
    /// bubble except one with an empty id. An entry with no bubble is only logged.
    /// </summary>
    private void HideBubblesExcept(string except)
    {
        for (int i = 0; i < speechBubbleRefs.Length; i++)
        {
            if (speechBubbleRefs[i].id != except)
            {
                if (speechBubbleRefs[i].bubble != null)
                {
                    speechBubbleRefs[i].bubble.gameObject.SetActive(false);
                }
                else
                {
                    Debug.Log("check " + transform.name);
                }
            }
        }
    }

    /// <summary>
    /// Sets or clears the movie background on the dialogue controller
    /// </summary>
    /// <param name="newMovieBackground"></param>
    private void HandleMovieBackground(string newMovieBackground)
    {
        // The literal "[CLEAR_BACKGROUND]" removes the controller's background. Any other
        // non-empty name is loaded from ConvoBGs. An empty name, or a name with no sprite, leaves
        // the background unchanged.
        if (newMovieBackground == "[CLEAR_BACKGROUND]")
        {
            DialogueController2.instance.RemoveCurrBackground();
        }
        else if (string.IsNullOrEmpty(newMovieBackground) == false)
        {
            newMovieBackground = "ConvoBGs/" + newMovieBackground;
            Sprite foundBackground = (Sprite)Resources.Load<Sprite>(newMovieBackground);
            if (foundBackground)
            {
                DialogueController2.instance.SetNewBackground(foundBackground);
            }
        }
    }



    #region
    internal void SetText(string newText, string charName, string bubbleID)
    {
        // The lowercase token is replaced first because "#TAPCLICK" is its prefix. In the other
        // order, "#TAPCLICKLOWERCASE" would become the short token's text followed by "LOWERCASE".
        if (newText.Contains("#TAPCLICKLOWERCASE"))
        {
            newText = newText.Replace("#TAPCLICKLOWERCASE", ScriptLocalization.UI.TapClickLowercase);
        }

        if (newText.Contains("#TAPCLICK"))
        {
            newText = newText.Replace("#TAPCLICK", ScriptLocalization.UI.TapClick);
        }


        // Empty text hides every bubble. Otherwise only the chosen style is left in its current
        // state.
        if (string.IsNullOrEmpty(newText))
        {
            HideBubblesExcept("");
        }
        else
        {
            HideBubblesExcept(bubbleID);
        }

        // Looked up even for empty text, so an unknown style is logged on every line, after the
        // other bubbles have already been hidden.
        SpeechBubble speechBubble = GetSpeechBubbleFromLookup(bubbleID);

        if (speechBubble != null)
        {
            //show the speech bubble only if the text exists
            if (string.IsNullOrEmpty(newText) == false)
            {
                speechBubble.gameObject.SetActive(true);
                speechBubble.Populate(newText, charName);
            }
        }
        else
        {
            Debug.LogError("Convo tried to find BubbleStyle " + bubbleID + " but none exists.");
        }
    }

    /// <summary>
    /// PopulateRoutine does not call this; the speaker name reaches the bubble through
    /// SpeechBubble.Populate.
    /// </summary>
    internal void SetCharName(string newText)
    {
        if (!charNameText)
        {
            return;
        }
        charNameText.text = newText;
    }

    internal void SetBackground(string background)
    {
        // Omni mode hides every scene background and special case first. It then shows a matching
        // special case, or else fills the three panel images from backgroundData.
        if (useOmniBackgrounds == true)
        {
            for (int i = 0; i < backgrounds.Count; i++)
            {
                backgrounds[i].SetActive(false);
            }

            for (int i = 0; i < specialCaseBackgrounds.Count; i++)
            {
                specialCaseBackgrounds[i].gameObject.SetActive(false);
            }

            bool foundSpecialCase = false;

            for (int i = 0; i < specialCaseBackgrounds.Count; i++)
            {
                string bgName = specialCaseBackgrounds[i].transform.name.ToUpper();

                // Ignores case: a key "night" matches an object named "Night".
                if (bgName == background.ToUpper())
                {
                    foundSpecialCase = true;
                    specialCaseBackgrounds[i].gameObject.SetActive(true);

                    if (panelBackgroundImage) panelBackgroundImage.gameObject.SetActive(false);
                    if (panelForegroundImage) panelForegroundImage.gameObject.SetActive(false);
                    if (panelBloomImage) panelBloomImage.gameObject.SetActive(false);

                    break;
                }
            }

            if (foundSpecialCase == false)
            {
                // An id with no entry leaves the three panel images as they were, while the scene
                // backgrounds stay hidden.
                BackgroundLookup bgInfo = GetBGInfo(background);
                if (bgInfo != null)
                {
                    panelBackgroundImage.sprite = GetSprite(bgInfo.resourceBackground);
                    panelForegroundImage.sprite = GetSprite(bgInfo.resourceForeground);
                    panelBloomImage.sprite = GetSprite(bgInfo.resourceBloom);

                    panelBackgroundImage.color = bgInfo.tintBackground;
                    panelForegroundImage.color = bgInfo.tintForeground;
                    panelBloomImage.color = bgInfo.tintBloom;

                    // Each image is resized to its new sprite.
                    panelBackgroundImage.SetNativeSize();
                    panelForegroundImage.SetNativeSize();
                    panelBloomImage.SetNativeSize();

                    panelBackgroundImage.gameObject.SetActive(true);
                    panelForegroundImage.gameObject.SetActive(true);
                    panelBloomImage.gameObject.SetActive(true);

                }
            }

        }
        else
        {
            // Non-omni mode hides the three panel images and enables the scene background whose
            // name equals the key exactly. Unlike the special-case match, this comparison is
            // case-sensitive.
            if (panelBackgroundImage) panelBackgroundImage.gameObject.SetActive(false);
            if (panelForegroundImage) panelForegroundImage.gameObject.SetActive(false);
            if (panelBloomImage) panelBloomImage.gameObject.SetActive(false);

            if (string.IsNullOrEmpty(background) == false)
            {
                // Example: "default" with defaultBackground "Street" becomes "Street". If
                // defaultBackground is empty, the key stays "default" and must match an object
                // with that exact name.
                if (background.ToUpper() == "DEFAULT")
                {
                    if (string.IsNullOrEmpty(defaultBackground) == false)
                    {
                        background = defaultBackground;
                    }
                }
            }

            for (int i = 0; i < backgrounds.Count; i++)
            {
                // Every active object that doesn't match is switched off, so a key that matches
                // nothing leaves no scene background shown.
                if (backgrounds[i].name == background)
                {
                    backgrounds[i].SetActive(true);
                }
                else if (backgrounds[i].gameObject.activeSelf)
                {
                    backgrounds[i].SetActive(false);
                }
            }
        }
    }

    internal void SetPositionMacro(string macroName)
    {
        PortraitPos result = null;
        // The first preset with a matching id wins.
        for (int i = 0; i < portraitPositions.Count; i++)
        {
            if (portraitPositions[i].id == macroName)
            {
                result = portraitPositions[i];
                break;
            }
        }

        if (result != null)
        {
            // Applied to the portrait image's transform, so a full-body prefab child moves with
            // it.
            portraitImage.transform.localPosition = result.localPos;
            portraitImage.transform.localScale = result.localScale;
            portraitImage.transform.localRotation = result.localRot;

            RectTransform image = portraitImage.GetComponent<RectTransform>();
            if (image)
            {
                image.sizeDelta = new Vector2(result.pixelWidth, result.pixelHeight);
            }
        }
        else
        {
            // With no preset, the portrait keeps its current placement.
            Debug.LogWarning("Conversation expected zoom macro " + macroName + ", but none exists in panel.");
        }
    }

    /// <summary>
    /// Empty means the current music keeps playing; otherwise the named clip is triggered on the
    /// MasterAudio playlist.
    /// </summary>
    internal void HandleMusic(string newTrack)
    {
        if (string.IsNullOrEmpty(newTrack))
        {
            return;
        }

        DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip(newTrack);
    }


    internal void PlayAnimation(string anim)
    {
        if (!portraitLerp)
        {
            return;
        }

        // Offsets are added to the current local position, so moves that don't return add up.
        // Example: from (2,0,0), "SlightLeft" lerps to (1.75,0,0) over 2 seconds.
        Vector3 lerpFrom = portraitLerp.transform.localPosition;
        Vector3 lerpTo = lerpFrom;
        float duration = 1f;
        EaseHelper.EaseType easeType = EaseHelper.EaseType.easeInCirc;
        bool returnToOriginalPos = false;

        bool isLooping = false;
        // Slight moves stay at the offset. Gentle moves then return to the helper's Start position
        // in a quarter of the duration, which is 0.5 seconds here.
        if (anim == "SlightLeft")
        {
            lerpTo = lerpFrom + new Vector3(-0.25f, 0);
            duration = 2f;
            easeType = EaseHelper.EaseType.easeOutCirc;
            returnToOriginalPos = false;
        }
        else if (anim == "SlightRight")
        {
            lerpTo = lerpFrom + new Vector3(0.25f, 0);
            duration = 2f;
            easeType = EaseHelper.EaseType.easeOutCirc;
            returnToOriginalPos = false;
        }
        else if (anim == "SlightUp")
        {
            lerpTo = lerpFrom + new Vector3(0f, 0.25f);
            duration = 2f;
            easeType = EaseHelper.EaseType.easeOutCirc;
            returnToOriginalPos = false;
        }
        else if (anim == "SlightDown")
        {
            lerpTo = lerpFrom + new Vector3(0f, -0.25f);
            duration = 2f;
            easeType = EaseHelper.EaseType.easeOutCirc;
            returnToOriginalPos = false;
        }
        else if (anim == "GentleLeft")
        {
            lerpTo = lerpFrom + new Vector3(-0.25f, 0);
            duration = 2f;
            easeType = EaseHelper.EaseType.linear;
            returnToOriginalPos = true;
        }
        else if (anim == "GentleRight")
        {
            lerpTo = lerpFrom + new Vector3(0.25f, 0);
            duration = 2f;
            easeType = EaseHelper.EaseType.linear;
            returnToOriginalPos = true;
        }
        else if (anim == "GentleUp")
        {
            lerpTo = lerpFrom + new Vector3(0f, 0.25f);
            duration = 2f;
            easeType = EaseHelper.EaseType.linear;
            returnToOriginalPos = true;
        }
        else if (anim == "GentleDown")
        {
            lerpTo = lerpFrom + new Vector3(0f, -0.25f);
            duration = 2f;
            easeType = EaseHelper.EaseType.easeOutCirc;
            returnToOriginalPos = true;
        }
        else if (anim == "EntryRight")
        {
            // Entry moves start one unit to the side and lerp back to the current position in half
            // a second, because lerpTo keeps its starting value. Example: from (2,0,0),
            // "EntryRight" runs from (3,0,0) to (2,0,0).
            lerpFrom = portraitLerp.transform.localPosition + new Vector3(1f, 0);
            easeType = EaseHelper.EaseType.easeOutCirc;
            returnToOriginalPos = false;
            isLooping = false;
            duration = 0.5f;
        }
        else if (anim == "EntryLeft")
        {
            lerpFrom = portraitLerp.transform.localPosition + new Vector3(-1f, 0);
            easeType = EaseHelper.EaseType.easeOutCirc;
            returnToOriginalPos = false;
            isLooping = false;
            duration = 0.5f;
        }
        else
        {
            // Empty or "None" stops any running lerp where it is. Any other unknown name logs an
            // error and leaves the current lerp running.
            if (anim.Length == 0 || anim == "None")
            {
                portraitLerp.StopLerp();
                return;
            }
            else
            {
                Debug.LogError("No animation named: " + anim + " exists. Please check the dialogue file!");
                return;
            }
        }

        // isLooping is false for every named animation here, so each of these lerps finishes.
        portraitLerp.DoLerp(lerpFrom, lerpTo, duration, easeType, returnToOriginalPos, isLooping);
    }

    #endregion

    /// <summary>
    /// As the last sibling, the panel draws above its siblings. Passing false does nothing, so this
    /// never pushes a panel back.
    /// </summary>
    public void SetForeground(bool fg)
    {
        if ((fg == true) && (depthLocked == false))
        {
            gameObject.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Let the panel know that it should close, but doesn't have to be the last one in the
    /// convo UI
    /// </summary>
    public void CloseIfOpen()
    {
        // Only an active panel runs its exit transition, so repeated calls deactivate it once.
        if (isActivated)
        {
            isActivated = false;
            transition.Deactivate();
        }
    }

    /// <summary>
    /// Character keys listed here use a prefab portrait, and one of them uses a sprite for one
    /// emotion. Any key not listed uses a sprite.
    /// </summary>
    private bool UseFullBodyComponent(string characterType, string emotion)
    {
        switch (characterType)
        {
            case "RoseFullBody":
                return true;
            case "WolfFullBody":
                return true;
            case "CrystalFullBody":
                return true;
            case "DocFullBody":
                return true;
            case "Gangster02FullBody":
                return true;
            case "GangsterFullBody":
                return true;
            case "GovernorFullBody":
                return true;
            case "SevenFullBody":
                return true;
            case "XenFullBody":
                if (emotion == "Dumpster")
                {
                    return false;
                }
                return true;
            case "ZeroFullBody":
                return true;
            case "ZombotFullBody":
                return true;
            case "ZombotRightFullBody":
                return true;
            case "MaladyFullBody":
                return true;
            case "MaladyCoveredFullBody":
                return true;
            case "MadDogFullBody":
                return true;
            case "MutantFullBody":
                return true;
            case "EvilSurgeonFullBody":
                return true;
            case "GhostThugFullBody":
                return true;
            case "CortezFullBody":
                return true;
            case "WolfFullBodySick1":
                return true;
            case "WolfFullBodySick2":
                return true;
            case "WolfFullBodySick3":
                return true;
            case "DocFullBodySick1":
                return true;
            case "DocFullBodySick2":
                return true;
            case "DocFullBodySick3":
                return true;
            case "RoseFullBodySick1":
                return true;
            case "RoseFullBodySick2":
                return true;
            case "RoseFullBodySick3":
                return true;
            case "SkipperHoloFullBody":
                return true;
            case "SkipperFullBody":
                return true;
            case "ArenaChampFullBody":
                return true;
            case "PrimeFullBody":
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Returns the first entry with a matching id, or null.
    /// </summary>
    public BackgroundLookup GetBGInfo(string id)
    {
        for (int i = 0; i < backgroundData.Count; i++)
        {
            if (backgroundData[i].id == id)
            {
                return backgroundData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Loads from the ConvoPanelBGs resources folder; a name with no sprite gives null.
    /// </summary>
    public Sprite GetSprite(string spriteName)
    {
        return Resources.Load<Sprite>("ConvoPanelBGs/" + spriteName);
    }

    /// <summary>
    /// Read by Masked; setting it to false keeps every line unmasked.
    /// </summary>
    public bool maskingEnabled = true;
}
