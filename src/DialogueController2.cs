using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays conversation files: a JSON array of DialogueLine records, loaded as a TextAsset from
/// Resources/ + dialogueResourcePrefix + the name the caller passes. Each line goes to the panel whose
/// id is the line's PanelStyle. Conversations asked for while one plays are queued, and every
/// caller's end callback runs exactly once, also when skipped.
/// </summary>
public class DialogueController2 : MonoBehaviour
{
    private static DialogueController2 pInstance;
    public static DialogueController2 instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<DialogueController2>();
            }
            return pInstance;
        }
    }

    public string dialogueResourcePrefix = "Dialogues/";
    public UIButtonSimple skipButton;
    public Image backgroundImage;

    public Dictionary<string, DialoguePanel> panels;

    public bool dialoguePlaying { get; private set; }

    // Set by the portrait lerps; a tap does not advance a line while a portrait moves.
    public bool isAnimating;

    const float minLineTime = 0.25f;
    const float closeTime = 0.35f;

    class Request
    {
        public string path;
        public Action onEnd;
        public Sprite background;
        public float delay;
        public bool dontDeactivateBackground;
        public bool closeInstantly;
        public bool skippable;
        public string music;
        public bool noEndFlash;
    }

    Queue<Request> queue = new Queue<Request>();
    Coroutine runner;
    bool skipRequested;
    bool currSkippable;
    Sprite currBackground;

    private void Awake()
    {
        pInstance = this;
        panels = new Dictionary<string, DialoguePanel>();
        foreach (DialoguePanel panel in GetComponentsInChildren<DialoguePanel>(true))
        {
            panels[panel.id] = panel;
        }

        if (skipButton)
        {
            skipButton.clickEvents += Skip;
            skipButton.gameObject.SetActive(false);
        }
        if (backgroundImage)
        {
            backgroundImage.gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // A disabled object stops its coroutines; queued conversations are dropped with them.
        runner = null;
        queue.Clear();
        dialoguePlaying = false;
        if (pInstance == this)
        {
            pInstance = null;
        }
    }

    // background: shown behind the panels from the start. delay: seconds before the first line.
    // dontDeactivateBackground: the background stays up after the end. closeInstantly: no wait for
    // the panels to close at the end. skippable: the skip button is offered. presetStartingID: a
    // playlist clip started with the conversation. no_end_flash_move_on_ever: no white flash
    // before the background goes at the end.
    public void LoadDialogue(string convoPath, Action cbConversationEnded, Sprite background = null, float delay = 0f,
        bool dontDeactivateBackground = false, bool closeInstantly = false, bool skippable = true,
        string presetStartingID = "", bool no_end_flash_move_on_ever = false)
    {
        Request r = new Request();
        r.path = convoPath;
        r.onEnd = cbConversationEnded;
        r.background = background;
        r.delay = delay;
        r.dontDeactivateBackground = dontDeactivateBackground;
        r.closeInstantly = closeInstantly;
        r.skippable = skippable;
        r.music = presetStartingID;
        r.noEndFlash = no_end_flash_move_on_ever;
        queue.Enqueue(r);
        dialoguePlaying = true;

        if (runner == null)
        {
            runner = StartCoroutine(RunQueue());
        }
    }

    public void Skip()
    {
        if (dialoguePlaying && currSkippable)
        {
            skipRequested = true;
        }
    }

    public void SetNewBackground(Sprite newBackground)
    {
        currBackground = newBackground;
        if (backgroundImage)
        {
            backgroundImage.sprite = newBackground;
            backgroundImage.gameObject.SetActive(true);
        }
    }

    public void RemoveCurrBackground()
    {
        currBackground = null;
        if (backgroundImage)
        {
            backgroundImage.sprite = null;
            backgroundImage.gameObject.SetActive(false);
        }
    }

    IEnumerator RunQueue()
    {
        while (queue.Count > 0)
        {
            yield return Play(queue.Dequeue());
        }
        runner = null;
    }

    static List<DialogueLine> ReadLines(string path, string fullPath)
    {
        TextAsset file = string.IsNullOrEmpty(path) ? null : Resources.Load<TextAsset>(fullPath);
        if (file == null)
        {
            Debug.LogError("DialogueController2 found no conversation file at: " + fullPath);
            return new List<DialogueLine>();
        }

        JsonSerializerSettings settings = new JsonSerializerSettings();
        // A null value keeps the DialogueLine default the panels rely on.
        settings.NullValueHandling = NullValueHandling.Ignore;
        List<DialogueLine> lines = JsonConvert.DeserializeObject<List<DialogueLine>>(file.text, settings);
        return lines ?? new List<DialogueLine>();
    }

    IEnumerator Play(Request r)
    {
        List<DialogueLine> lines = ReadLines(r.path, dialogueResourcePrefix + r.path);
        skipRequested = false;
        currSkippable = r.skippable;
        if (skipButton)
        {
            skipButton.gameObject.SetActive(r.skippable);
        }

        if (r.background)
        {
            SetNewBackground(r.background);
        }
        if (!string.IsNullOrEmpty(r.music))
        {
            DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip(r.music);
        }

        yield return Wait(r.delay, false);

        for (int i = 0; i < lines.Count && !skipRequested; i++)
        {
            DialogueLine line = lines[i];
            ShowLine(line, r.path);
            yield return Wait((float)line.DurationSeconds, true);
        }

        CloseAllPanels();
        if (skipButton)
        {
            skipButton.gameObject.SetActive(false);
        }
        if (!r.closeInstantly)
        {
            yield return Wait(closeTime, false);
        }

        if (currBackground != null && !r.dontDeactivateBackground)
        {
            UITransitionWhiteFlash flash = r.noEndFlash ? null : UITransitionWhiteFlash.instance;
            if (flash)
            {
                // The background goes while the flash covers the screen.
                flash.Activate();
                while (flash.currentState == UITransition.State.TransitionOn)
                {
                    yield return null;
                }
                RemoveCurrBackground();
                flash.Deactivate();
            }
            else
            {
                RemoveCurrBackground();
            }
        }

        skipRequested = false;
        currSkippable = false;
        // Cleared before the callback, so a callback that loads the next conversation sees it set again.
        dialoguePlaying = queue.Count > 0;
        if (r.onEnd != null)
        {
            r.onEnd();
        }
    }

    void ShowLine(DialogueLine line, string path)
    {
        DialoguePanel panel;
        if (line.PanelStyle == null || !panels.TryGetValue(line.PanelStyle, out panel) || panel == null)
        {
            Debug.LogError("Conversation " + path + " asks for panel " + line.PanelStyle + ", but none exists.");
            return;
        }

        if (!panel.gameObject.activeSelf)
        {
            panel.gameObject.SetActive(true);
        }
        panel.SetForeground(line.Foreground);
        panel.Populate(line);
    }

    void CloseAllPanels()
    {
        foreach (KeyValuePair<string, DialoguePanel> kvp in panels)
        {
            if (kvp.Value)
            {
                kvp.Value.CloseIfOpen();
            }
        }
    }

    // Waits the given seconds (unscaled, so a paused game still plays) or until skipped. With
    // tapToAdvance a tap or Submit ends the wait early once the line is up and no portrait moves;
    // a line with no duration then waits for that tap.
    IEnumerator Wait(float seconds, bool tapToAdvance)
    {
        float timer = 0f;
        while (!skipRequested)
        {
            if (seconds > 0f && timer >= seconds)
            {
                break;
            }
            if (!tapToAdvance && seconds <= 0f)
            {
                break;
            }
            if (tapToAdvance && timer >= minLineTime && !isAnimating && (Input.GetMouseButtonDown(0) || RCInput.GetButtonDown_Submit()))
            {
                break;
            }
            yield return null;
            timer += Time.unscaledDeltaTime;
        }
    }
}
