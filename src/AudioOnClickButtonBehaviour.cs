/*
 * Plays the assigned clip on the UI audio layer through the scene's AudioSystem each time the
 * Button on this same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AudioOnClickButtonBehaviour : MonoBehaviour
{
    [SerializeField] AudioClip audioClip;

    void Awake()
    {
        this.GetComponent<Button>().onClick.AddListener(() =>
        {
            SingletonMonoBehaviour<AudioSystem>.Instance.Play(this.audioClip, AudioLayer.UI);
        });
    }
}
