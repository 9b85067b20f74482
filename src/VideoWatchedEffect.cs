using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reward banner after a watched video, with a message (rich text) and an icon. Callers grant
/// their reward in onClosed, which runs once when the player closes the banner. Not the same class
/// as Pinata.VideoWatchedEffect.
/// </summary>
public class VideoWatchedEffect : SingletonBehaviour<VideoWatchedEffect>
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Text messageText;
    [SerializeField] private Image iconImage;

    private Action onClosed;

    public void ShowEffect(string message, Sprite icon, Action onClosed)
    {
        this.onClosed = onClosed;
        messageText.text = message;
        iconImage.sprite = icon;
        panel.SetActive(true);
    }

    public void OnClick_CloseEffect()
    {
        panel.SetActive(false);

        // Cleared before the call, so a second tap cannot grant the reward twice.
        Action closed = onClosed;
        onClosed = null;
        if (closed != null)
        {
            closed();
        }
    }
}
