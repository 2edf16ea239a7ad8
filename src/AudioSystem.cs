/*
 * Plays clips looked up by name on audio sources. A source is picked when its name matches the
 * AudioLayer enum name, and muting sets source volume to 0 or 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioSystem : SingletonMonoBehaviour<AudioSystem> {

    [SerializeField] private List<AudioSource> sources;
    [SerializeField] private List<AudioClip> clips;

    public void SetSettings(Settings settings) {

        SetMusicActive(settings.musicIsActive);
        SetSFXActive(settings.sfxAreActive);
    }

    public void Play(string clipName, AudioLayer audioLayer, bool stopCurrentClip = false) {

        AudioClip audioClip = GetAudioClipByID(clipName);

        if (audioClip == null) {
            return;
        }

        AudioSource audioSource = GetAudioSourceByAudioLayer(audioLayer);

        // A source that is busy keeps its clip unless stopCurrentClip is set, so the new clip is
        // dropped, not queued.
        if (audioSource == null || (audioSource.isPlaying && !stopCurrentClip)) {
            return;
        }

        audioSource.clip = audioClip;

        audioSource.Play();
    }

    public void Play(AudioClip audioClip, AudioLayer audioLayer) {
        // The lookup goes by name, so a clip missing from the clips list does not play even when
        // passed in directly.
        Play(audioClip.name, audioLayer);
    }

    public void SetMusicActive(bool state) {
        // Needs a source named exactly "Music" in sources.
        GetAudioSourceByAudioLayer(AudioLayer.Music).volume = state ? 1 : 0;
    }

    public void SetSFXActive(bool state) {

        sources.ForEach((AudioSource source) => {

            // Every source not named after the Music layer counts as sound effects.
            if (source.name != AudioLayer.Music.ToString()) {
                source.volume = state ? 1 : 0;
            }
        });
    }

    public AudioSource GetAudioSourceByAudioLayer(AudioLayer audioLayer) {
        return sources.FirstOrDefault((AudioSource s) => s.name == audioLayer.ToString());
    }

    public AudioClip GetAudioClipByID(string clipName) {
        return clips.FirstOrDefault((AudioClip c) => c.name == clipName);
    }
}
