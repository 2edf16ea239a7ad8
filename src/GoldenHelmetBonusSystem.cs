/*
 * Runs the timed golden helmet bonus using static state, so one bonus runs at a time. Apply starts
 * the countdown, sets the play's multiplier flag, saves the music position and switches the music
 * layer to the golden clip. Count, called each frame, lowers the countdown and blinks the ball
 * texture during the last BlinkTime seconds. When the countdown passes zero it plays an end sound,
 * calls Stop and restores the default texture. Stop clears the flag and plays the clip with ID
 * "Surf" from the saved sample position.
 */
using UnityEngine;

public static class GoldenHelmetBonusSystem
{
    public const float BlinkSecs = 0.1f;
    public const float BlinkTime = 1.5f;
    public static float countdown = 0;
    
    public static bool textureIsActive;
    public static float previousCount;
    public static int currentMusicTimeSamples;

    public static void Count(Play play, BallController ballController)
    {
        if (countdown >= 0)
        {
            countdown -= Time.deltaTime;
            if (countdown < BlinkTime) { ApplyBlinkRoutine(ballController); }
        }

        // Stop clears the flag, so this end branch runs once per bonus even though countdown stays
        // negative.
        if (countdown < 0&& play.goldenHelmetMultiplier) 
        {
            SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnCollectableHelmetBonusEnd", AudioLayer.Collectable);
            Stop(play);
            ballController.vfxController.ShowTexture();
        }
    }

    public static void Apply(Play play) 
    { 
        countdown = SingletonScriptableObject<Config>.Instance.goldenHelmetBonusCountdown;
        previousCount = countdown;
        play.goldenHelmetMultiplier = true; 

        // Saved so Stop can resume the music from this point.
        currentMusicTimeSamples = SingletonMonoBehaviour<AudioSystem>.Instance.GetAudioSourceByAudioLayer(AudioLayer.Music).timeSamples;
        SingletonMonoBehaviour<AudioSystem>.Instance.GetAudioSourceByAudioLayer(AudioLayer.Music).timeSamples = 0;
        
        SingletonMonoBehaviour<AudioSystem>.Instance.Play("Golden", AudioLayer.Music, stopCurrentClip: true);
    }

    public static void Stop(Play play) 
    { 
        if (play.goldenHelmetMultiplier)
        {
            play.goldenHelmetMultiplier = false; 
            AudioSource audioSource = SingletonMonoBehaviour<AudioSystem>.Instance.GetAudioSourceByAudioLayer(AudioLayer.Music);
            audioSource.clip = SingletonMonoBehaviour<AudioSystem>.Instance.GetAudioClipByID("Surf");
            audioSource.timeSamples =  currentMusicTimeSamples; 
            audioSource.Play();
        }
    }

    public static void ApplyBlinkRoutine(BallController ballController) 
    {         
        // The texture flips once per BlinkSecs of countdown, between index 1 and 2, so about 15
        // flips happen across the last 1.5 seconds.
        if (previousCount - countdown >=  BlinkSecs)
        {
            textureIsActive =  !textureIsActive;
            ballController.vfxController.ShowTexture(index: 1 + (textureIsActive ? 1 : 0));
            previousCount = countdown;
        }
    }
}
