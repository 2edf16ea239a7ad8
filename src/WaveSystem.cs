/*
 * Sets the wave index from the play height and speeds up the camera per wave; height 250 with wave
 * height 100 gives wave 2.
 */
using UnityEngine;

public static class WaveSystem
{
    public static void Apply(Play play) 
    {
        play.currentWaveIndex = (int)Mathf.Floor(play.height.value / SingletonScriptableObject<Config>.Instance.waveHeight);
        play.cameraSpeed =  SingletonScriptableObject<Config>.Instance.cameraSpeed + (play.currentWaveIndex * SingletonScriptableObject<Config>.Instance.cameraSpeedHeightSectionIncrement);
    }
}
