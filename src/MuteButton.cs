/*
 * A button that toggles the music mute setting and shows the matching sprite, taken from the
 * stored value at Start and after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButton : MonoBehaviour
{
    [SerializeField] private Image image;

    [SerializeField] private Sprite muted;

    [SerializeField] private Sprite unmuted;

    private void Start()
    {
        image.sprite = GameSettings.MusicMuted.Value ? muted : unmuted;
    }

    public void Cycle()
    {
        GameSettings.MusicMuted.Value = !GameSettings.MusicMuted.Value;
        image.sprite = GameSettings.MusicMuted.Value ? muted : unmuted;
    }
}
