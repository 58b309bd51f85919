/*
 * Plays a VideoClip on the VideoPlayer and shows its output texture in the RawImage, while a
 * layout element sets the preferred height from the clip's aspect ratio. Setting Clip or enabling
 * the component restarts ApplyClip, which stops any earlier run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

[RequireComponent(typeof(AnimatedImage))]
[RequireComponent(typeof(RectTransform))]
public class AnimatedImageLayoutElement : MonoBehaviour, ILayoutElement
{
    [field: SerializeField] public float minWidth { get; private set; }
    [field: SerializeField] public float minHeight { get; private set; }
    [field: SerializeField] public float preferredWidth { get; private set; }
    public float preferredHeight { get; private set; }
    [field: SerializeField] public float flexibleWidth { get; private set; }
    [field: SerializeField] public float flexibleHeight { get; private set; }
    public int layoutPriority => 100;

    RectTransform cached_rectTransform;
    RectTransform RectTransform => cached_rectTransform ??= GetComponent<RectTransform>();
    AnimatedImage cached_Image;
    AnimatedImage Image => cached_Image ??= GetComponent<AnimatedImage>();

    public void CalculateLayoutInputHorizontal()
    {
    }

    /// <summary>
    /// Preferred height is the rect width times the clip's height over its width. A 200-wide rect
    /// with a 1920x1080 clip gives 112.5, and with no clip the ratio is 0, so the height is 0.
    /// </summary>
    public void CalculateLayoutInputVertical()
    {
        var ratio = Image.Clip != null ? (float)Image.Clip.height / Image.Clip.width : 0;
        preferredHeight = RectTransform.rect.width * ratio;
    }
}

[RequireComponent(typeof(RawImage))]
[RequireComponent(typeof(VideoPlayer))]
public class AnimatedImage : MonoBehaviour
{
    RawImage image;
    RawImage Image => image ??= GetComponent<RawImage>();

    VideoPlayer player;
    VideoPlayer Player => player ??= GetComponent<VideoPlayer>();

    [SerializeField]
    VideoClip m_clip;
    public VideoClip Clip
    {
        get => m_clip;
        set
        {
            m_clip = value;
            StartApplyClip();
        }
    }

    Coroutine ApplyClipRoutine;

    void StartApplyClip()
    {
        if(ApplyClipRoutine != null)
            StopCoroutine(ApplyClipRoutine);
        // Coroutines can start only while the component is active and enabled, so an inactive
        // component waits for OnEnable to apply the clip.
        if (isActiveAndEnabled)
        {
            ApplyClipRoutine = StartCoroutine(ApplyClip());
        }
    }

    IEnumerator ApplyClip()
    {
        Player.clip = Clip;
        if (Clip == null || !Player.isActiveAndEnabled)
            yield break;
        Player.Play();
        // The player's texture can be null right after Play, so the RawImage is only given the
        // texture once it exists.
        yield return new WaitUntil(() => Player.texture != null);
        Image.texture = Player.texture;
        image.SetLayoutDirty();
        ApplyClipRoutine = null;
    }

    void OnEnable()
    {
        StartApplyClip();
    }
}
