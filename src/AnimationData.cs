/*
 * Holds the settings for one DOTween animation: its duration, ease curve, direction and a distance
 * or strength value, all set by the constructor.
 */
using DG.Tweening;
using System;

[Serializable]
public class AnimationData
{
    public AnimationData(float time, Ease ease, Direction direction, float value)
    {
        this.time = time;
        this.ease = ease;
        this.direction = direction;
        this.value = value;
    }

    public float time;
    public Ease ease;
    public Direction direction;
    public float value;
}
