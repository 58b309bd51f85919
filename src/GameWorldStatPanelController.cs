/*
 * Shows live figures for one planet sector. Each frame it copies the sector's total settlers,
 * available settlers, and material amount and capacity into text fields. It tints the configured
 * images and texts by whether the sector is active, and labels the panel with a one-based sector
 * number. Nothing happens until init supplies the sector.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameWorldStatPanelController : MonoBehaviour {
    PlanetSector sector;

    [Header("publish Available Settlers")]
    public TMP_Text publishAvailableSettlers;

    [Header("publish All Settlers")]
    public TMP_Text publishSettlers;

    [Header("publishMaterial")]
    public TMP_Text publishMaterial;
    public TMP_Text publishMaterialCapacity;

    [SerializeField]
    private Color activeSectorColor;

    [SerializeField]
    private Color inActiveSectorColor;

    [SerializeField]
    Image[] coloredImages;
    [SerializeField]
    TMP_Text[] coloredTexts;
    [SerializeField]
    private TMP_Text sectorNumberText;


    void Update() {
        // Panels that have not been given a sector yet stay blank instead of throwing.
        if(sector == null) {
            return;
        }
        publishSettlers.text = sector.AmountSettlersOnSector().ToString();
        publishAvailableSettlers.text = sector.AvailableSettlersOnSector().ToString();
        int amount = sector.GetResource(Resource.MATERIAL);
        publishMaterial.text = amount.ToString();
        int capacity = sector.GetResourceCapacity(Resource.MATERIAL);
        publishMaterialCapacity.text = capacity.ToString();

        for(int i = 0; i < coloredImages.Length; i++) {
            coloredImages[i].color = sector.IsActiveSector ? activeSectorColor : inActiveSectorColor;
        }
        for(int i = 0; i < coloredTexts.Length; i++) {
            coloredTexts[i].color = sector.IsActiveSector ? activeSectorColor : inActiveSectorColor;
        }
        // Index is zero-based, so index 0 shows as S1.
        sectorNumberText.text = "S" + (sector.Index + 1).ToString();
    }

    public void init(PlanetSector sector) {
        this.sector = sector;
    }
}
