/*
 * Shows one starmap planet, tinted and marked with a lock icon while locked, with its name and
 * biome in an info panel on whichever side fits inside the parent. A click raises OnClick for an
 * unlocked planet. For a locked planet on higher difficulties with enough research, a click spends
 * 40 research to unlock it and refreshes the display. Hover is raised as events and selection goes
 * to UISelectionStack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

/// <summary>
/// Button class for planet entries in the starmap.
/// </summary>
public class PlanetUIButton : MonoBehaviour, ISelectHandler, IPointerEnterHandler, IPointerExitHandler 
{
    public event Action<PlanetUIButton> OnClick;
    public event Action<PlanetInfo> OnHover;
    public event Action<PlanetInfo> OnEndHover;

    RectTransform m_rectTransform;
    private RectTransform RectTransform => m_rectTransform ??= GetComponent<RectTransform>();

    [SerializeField]
    private Button button;
    public Button Button => button;

    [Header("Planet")]
    [SerializeField]
    private PlanetRenderer planetRenderer;
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private Color LockedColor;        
    [SerializeField]
    private Sprite LockedIcon;

    [Header("Left-Info")]
    [SerializeField]
    private GameObject LeftInfo;
    [SerializeField]
    private TMPro.TMP_Text NameTextL;
    [SerializeField]
    private TranslateTextmeshPro BiomeTextL;

    [Header("Right-Info")]
    [SerializeField]
    private GameObject RightInfo;
    [SerializeField]
    private TMPro.TMP_Text NameTextR;
    [SerializeField]
    private TranslateTextmeshPro BiomeTextR;

    /// <summary>
    /// A locked planet unlocks only at difficulty 3 or above with at least 40 research; otherwise
    /// the click does nothing. After unlocking, Init runs again to rebuild the tint, icon and info
    /// panel.
    /// </summary>
    public void OnClickButtonCallback()
    {
        if (Planet?.Unlocked ?? false)
        {
            OnClick?.Invoke(this);
            return;
        }
        if ((int)Galaxy.ActiveGalaxy.Difficulty < 3
            || Galaxy.ActiveGalaxy.CollectedResources.GetValueOrDefault(Resource.RESEARCH) < 40
           )
        {
            return;
        }
        
        Galaxy.ActiveGalaxy.UnlockedPlanets.Add(Planet.Index);
        Galaxy.ActiveGalaxy.CollectedResources[Resource.RESEARCH] -= 40;
        Init(Planet);
    }

    /// <summary>
    /// Values match Mathf.Sign, so a position's sign casts straight to a side and multiplying by -1
    /// flips it.
    /// </summary>
    private enum Side
    {
        Left = -1,
        Right = 1
    }


    public PlanetInfo Planet { get; private set; }
    

    public void Init(PlanetInfo info)
    {
        Planet = info;
        planetRenderer.planet = info;
        planetRenderer.color = info.Unlocked ? Color.white : LockedColor;
        Icon.sprite = info.Unlocked ? null : LockedIcon;
        Icon.enabled = !info.Unlocked;
        NameTextL.text = NameTextR.text = info.Name;
        ToggleSideOn();
    }

    private void ToggleSideOn()
    {
        // Mathf.Sign returns 1 for 0, so a button at x = 0 starts on the right.
        var currentSide = (Side)Mathf.RoundToInt(Mathf.Sign(RectTransform.localPosition.x));
        var targetWidth = Mathf.Max(NameTextL.preferredWidth, BiomeTextL.TextComponent.preferredWidth) + 110;
        var halfWidth = transform.parent.GetComponent<RectTransform>().rect.width / 2;
        // Flips when the panel would cross the parent's edge: with a parent width of 800, x = 300
        // and a target width of 150, 300 + 150 > 400, so a right-side panel moves to the left.
        if (Mathf.Abs(RectTransform.localPosition.x) + targetWidth > halfWidth)
        {
            currentSide = (Side)((int)currentSide * -1);
        }
        var biomeTranslationKey = Planet.Biome.TranslationKey();
        if (currentSide == Side.Left)
        {
            LeftInfo.SetActive(true);
            RightInfo.SetActive(false);
            BiomeTextL.setText(biomeTranslationKey);
        }
        else
        {
            LeftInfo.SetActive(false);
            RightInfo.SetActive(true);
            BiomeTextR.setText(biomeTranslationKey);
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        UISelectionStack.Select(gameObject, 1);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnEndHover?.Invoke(Planet);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnHover?.Invoke(Planet);
    }
}
