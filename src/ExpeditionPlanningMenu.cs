/*
 * Shows the planning dialog for one expedition target. Open stores the target, rebuilds the
 * material and rounds cost rows from its config, sets the translated texts and hands itself to the
 * MenuManager, which later calls OnOpened and OnClosed to toggle the canvas. Build asks the stored
 * target to build before leaving the menu, while Close only leaves it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExpeditionPlanningMenu : AbstractMenu
{
    [SerializeField] private GlobalIconSprites GlobalIconSprites;

    [SerializeField] private Canvas Canvas;

    [SerializeField] private Button Confirm;
    [SerializeField] private Button Cancel;

    [SerializeField] private TMP_Text Title;
    [SerializeField] private TMP_Text Description;

    [SerializeField] private RectTransform CostContainer;
    [SerializeField] private GameObject CostEntryTemplate;
    [SerializeField] private MenuManager MenuManager;

    /// <summary>
    /// Rows made for the current target, cleared on each Open so reopening does not stack old rows.
    /// </summary>
    private readonly List<GameObject> CostEntries = new List<GameObject>();

    private ExpeditionTarget m_Target;

    public void Open(ExpeditionTarget target)
    {
        m_Target = target;

        var config = target.config;
        ClearCostEntries();
        Title.text = Translation.Translate(config.ExpeditionTitle);
        Description.text = Translation.Translate(config.ExpeditionDescription);

        InstantiateCostEntry(GlobalIconSprites.SpriteForRessource(Resource.MATERIAL, false), config.TotalRequiredMaterial);
        InstantiateCostEntry(GlobalIconSprites.TimeIcon, config.NeededRoundsToBuild.Value);

        // Confirm is enabled only when the target tile's sector has a main tower.
        Confirm.interactable = target.Tile.Sector.HasMainTower;

        MenuManager.OpenMenu(this);
    }

    void ClearCostEntries()
    {
        while (CostEntries.Count > 0)
        {
            // Destroy takes effect at frame end, so the list drops the reference itself right
            // away.
            Destroy(CostEntries[0]);
            CostEntries.RemoveAt(0);
        }
    }

    private void InstantiateCostEntry(Sprite icon, float number)
    {
        var costEntry = Instantiate(CostEntryTemplate, CostContainer);
        CostEntries.Add(costEntry);
        // Whole numbers print without decimals, so 3 rounds shows as "3". The menu opens only
        // after its costs are filled in, so the closed (inactive) entry is searched as well.
        costEntry.GetComponentInChildren<TMP_Text>(true).text = number.ToString();
        costEntry.GetComponentInChildren<Image>(true).sprite = icon;
    }

    public void Close()
    {
        ExitMenuFinished();
    }

    public void Build()
    {
        // m_Target is set only by Open, so this expects Open to have run first.
        m_Target.Build();
        ExitMenuFinished();
    }

    public override void OnOpened()
    {
        Canvas.gameObject.SetActive(true);
    }

    public override void OnClosed()
    {
        Canvas.gameObject.SetActive(false);
    }
}
