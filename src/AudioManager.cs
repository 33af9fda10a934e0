/*
 * Sets up scene audio through MasterAudio. Start creates the MasterAudio and PlaylistController
 * objects from prefabs when the scene lacks them, and applies the saved volumes. On the first
 * Update it picks and plays a music track, then arms a one-second timer; when that timer runs out,
 * ambience starts once. The track comes from the level, from an inspector field, or from a saved
 * key in map scenes. Ambience comes from the level's AmbienceHelper and, on maps, from a named
 * ambience group whose sounds are played while other groups' sounds are stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class AudioManager : MonoBehaviour
{
    public bool mapScene;
    public GameObject gameAudioPrefab;
    public GameObject playlistPrefab;

    /// <summary>
    /// Used only when useTrackFromLevelControl is off; leaving it empty lets a map scene fall back
    /// to save data.
    /// </summary>
    public string playThisTrackAtStart;
    public bool useTrackFromLevelControl;
    /// <summary>
    /// When set, this takes priority over the ambience group stored in save data.
    /// </summary>
    public string playThisAmbienceGroupAtStart;

    /// <summary>
    /// This flag and the timer below form a countdown: StartAmbience arms it, and Update fires
    /// StartAmbienceNow once when it reaches zero.
    /// </summary>
    bool hasInitAmbience = false;
    float initAmbienceTimer = 0;

    void Start () {
		// Reset so that the first Update after Start runs LoadTrack and StartAmbience, by which
		// time the audio objects created below exist.
		hasInit = false;

        if(FindObjectOfType<MasterAudio>() == null)
        {
            GameObject gameAudio = Instantiate(gameAudioPrefab);
            // Strips the (Clone) suffix that Instantiate adds, so the object keeps the prefab's
            // plain name.
            gameAudio.transform.name = gameAudio.transform.name.Replace("(Clone)", "");
        }

        if (FindObjectOfType<PlaylistController>() == null)
        {
            GameObject playlist = Instantiate(playlistPrefab);
            playlist.transform.name = playlist.transform.name.Replace("(Clone)", "");
        }

        // The saved sound and music levels are applied to MasterAudio's master and playlist
        // volumes each time the scene starts.
        float audioVol = SaveControl.GetAudioVolume();
		float musicVol = SaveControl.GetMusicVolume();
		MasterAudio.MasterVolumeLevel = audioVol;
		MasterAudio.PlaylistMasterVolume = musicVol;

	}

    bool hasInit = false;
    void Update () {
        // Deferred to Update so that the Start methods of the other objects in the scene have
        // already run.
        if(!hasInit)
        {
            hasInit = true;
            LoadTrack();
            StartAmbience();
        }

        if(!hasInitAmbience)
        {
            // Example: StartAmbience sets the timer to 1.0 on the first frame. At 60 fps it drops
            // by about 0.0167 per frame, so ambience starts roughly a second later, on the frame
            // the timer reaches zero or below.
            initAmbienceTimer -= Time.deltaTime;

            if(initAmbienceTimer <= 0)
            {
                hasInitAmbience = true;
                StartAmbienceNow();
            }
        }
	}

	public void LoadTrack()
	{
		// Track source priority is the level's musicTrackName, then playThisTrackAtStart, then, in
		// a map scene, the string saved under the chapter sequence's musicKey. If every source is
		// empty, the music is not changed.
		string track = "";

        if(useTrackFromLevelControl)
        {
            // Taken even when empty; because of the else-if chain, the fallbacks below are then
            // skipped.
            track = MasterControl.instance.currLevelControl.musicTrackName;
        }
        else if (!string.IsNullOrEmpty(playThisTrackAtStart)) {
            track = playThisTrackAtStart;
        }
        else if(mapScene)
        {
            string musicKey = "";
            if(MapMasterControl.instance != null && MapMasterControl.instance.chapterSequence != null) {
                musicKey = MapMasterControl.instance.chapterSequence.musicKey;
                if(!string.IsNullOrEmpty(musicKey)) {
                    string trackFromSaveData = SaveControl.instance.GetString(musicKey);
                    if(!string.IsNullOrEmpty(trackFromSaveData)) {
                        Debug.Log("Music - loading track from SaveControl: " + musicKey + ":" + trackFromSaveData);
                        track = trackFromSaveData;
                    }
                }
            }
        }

        if (!string.IsNullOrEmpty(track))
        {
            PlaylistController playlist = FindObjectOfType<PlaylistController>();
            if (playlist)
            {
                AudioClip currTrack = playlist.ActiveAudioSource.clip;
                // The playlist restarts only when a different clip, or no clip, is on the active
                // source. If the same track is already there, the playlist just fades back up to
                // full over one second.
                if (!(currTrack != null && currTrack.name == track)) {
                    StartCoroutine(ChangeTrack(track));
                }
                else {
                    MasterAudio.FadePlaylistToVolume(1f, 1f);
                }
            }
        }
    }


    /// <summary>
    /// Fades the playlist out over 0.33 s, stops it and triggers the new clip, then fades back to
    /// full over 0.33 s after a 0.05 s gap.
    /// </summary>
    IEnumerator ChangeTrack(string track) {
        MasterAudio.FadePlaylistToVolume(0f, 0.33f);
        yield return new WaitForSeconds(0.33f);

        MasterAudio.StopPlaylist();
        MasterAudio.TriggerPlaylistClip(track);
        yield return new WaitForSeconds(0.05f);
        MasterAudio.FadePlaylistToVolume(1f, 0.33f);
    }
	
	/// <summary>
	/// Arms the one-second delay instead of playing at once; calling it again restarts the
	/// countdown.
	/// </summary>
	public void StartAmbience() {
		hasInitAmbience = false;
        initAmbienceTimer = 1.0f;
    }

    public void StartAmbienceNow()
    {
        // Level ambience: every sound listed in the current level's AmbienceHelper is fired once,
        // and nothing is stopped here.
        if(MasterControl.instance != null && MasterControl.instance.currLevelControl != null) {
            LevelControl currLevelControl = MasterControl.instance.currLevelControl;
            AmbienceHelper ambienceHelper = currLevelControl.GetComponent<AmbienceHelper>();
            if(ambienceHelper) {
                for(int i = 0; i < ambienceHelper.ambience.Length; i++) {
                    string s = ambienceHelper.ambience[i];
                    MasterAudio.PlaySoundAndForget(s);
                }
            }
        }


        // Map ambience: a group set in the inspector wins. Otherwise, when the chapter sequence
        // asks for it, the group id saved under its ambienceKey is used.
        if(MapMasterControl.instance != null) {
            if(!string.IsNullOrEmpty(playThisAmbienceGroupAtStart)) {
                PlayAmbienceGroup(playThisAmbienceGroupAtStart);
            }
            else if(MapMasterControl.instance.chapterSequence.lookupMusicAmbienceFromSaveData) {
                string ambienceKey = MapMasterControl.instance.chapterSequence.ambienceKey;
                if(!string.IsNullOrEmpty(ambienceKey)) {
                    string ambienceFromSaveData = SaveControl.instance.GetString(ambienceKey);
                    if(!string.IsNullOrEmpty(ambienceFromSaveData)) {
                        Debug.Log("Ambience - loading ambienceGroup from SaveControl: " + ambienceKey + ":" + ambienceFromSaveData);
                        PlayAmbienceGroup(ambienceFromSaveData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Filled from the chapter sequence's children on the first PlayAmbienceGroup call, and looked
    /// up again only while it is empty.
    /// </summary>
    AmbienceHelper[] ambienceHelpers;

    /// <summary>
    /// Plays the sounds of every helper whose id matches and stops the sounds of non-matching
    /// helpers. A matching helper removes its sounds from the stop list only if a non-matching
    /// helper added them earlier in the loop. Example: helpers A {rain, wind} then B {wind, birds},
    /// with id B, give stop {rain} and play {wind, birds}.
    /// </summary>
    void PlayAmbienceGroup(string id) {
        List<string> ambiences = new List<string>();
        List<string> ambiencesToFadeOut = new List<string>();

        if(ambienceHelpers == null || ambienceHelpers.Length == 0)
            ambienceHelpers = MapMasterControl.instance.chapterSequence.GetComponentsInChildren<AmbienceHelper>();

        if(ambienceHelpers == null || ambienceHelpers.Length == 0)
            return;

        // An empty id does nothing and leaves the current ambience untouched.
        if(!string.IsNullOrEmpty(id)) {
            foreach(AmbienceHelper ambienceHelper in ambienceHelpers) {
                if(ambienceHelper.id != id) {
                    foreach(string s in ambienceHelper.ambience) {
                        if(!ambiencesToFadeOut.Contains(s)) {
                            ambiencesToFadeOut.Add(s);
                        }
                    }
                }
                else {
                    foreach(string s in ambienceHelper.ambience) {
                        if(!ambiences.Contains(s)) {
                            ambiences.Add(s);
                        }

                        if(ambiencesToFadeOut.Contains(s)) {
                            ambiencesToFadeOut.Remove(s);
                        }
                    }
                }
            }

            // Stops run before plays, so a sound that ends up in both lists is stopped and then
            // started again.
            foreach(string s in ambiencesToFadeOut) {
                MasterAudio.StopAllOfSound(s);
            }

            foreach(string s in ambiences) {
                MasterAudio.PlaySoundAndForget(s);
            }
        }
    }
}
