using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The menu of a clicked tile: the options of its building and of the other option providers on
/// the tile, as a half circle of icon buttons, each named after its option's text key. The
/// highlighted option's text, description and costs are shown with it.
/// </summary>
public class TileContextMenu : MonoBehaviour
{
    /// <summary>
    /// Anything that offers options in the menu of the tile it stands on.
    /// </summary>
    public interface IOptionProvider
    {
        ContextMenuOption[] Options { get; }
    }

    /// <summary>
    /// One entry of the menu. Icon, text and description are read each time the menu opens, so an
    /// option can change with its source's state. A null isValid means always valid.
    /// </summary>
    public class ContextMenuOption
    {
        public object Source { get; }
        public Func<Sprite> Icon { get; }
        public Func<string> Text { get; }
        public Func<string> Description { get; }
        public (Resource resource, int cost)[] Costs { get; }
        public Action OnClick { get; }
        public Func<bool> IsValid { get; }

        /// <summary>
        /// Choosing the option leaves the menu open and refreshed, as for toggles; otherwise it
        /// closes.
        /// </summary>
        public bool KeepOpen { get; }

        public ContextMenuOption(object source, Sprite icon, string text, string description,
            (Resource resource, int cost)[] costs, Action onClick, Func<bool> isValid, bool keepOpen = false)
            : this(source, () => icon, () => text, description == null ? null : (Func<string>)(() => description),
                costs, onClick, isValid, keepOpen)
        {
        }

        public ContextMenuOption(object source, Func<Sprite> icon, Func<string> text, Func<string> description,
            (Resource resource, int cost)[] costs, Action onClick, Func<bool> isValid, bool keepOpen = false)
        {
            Source = source;
            Icon = icon;
            Text = text;
            Description = description;
            Costs = costs;
            OnClick = onClick;
            IsValid = isValid;
            KeepOpen = keepOpen;
        }
    }

    /// <summary>
    /// When set, only the options it accepts are offered (tutorial steps limit the menu this way).
    /// </summary>
    public static Func<ContextMenuOption, bool> OptionFilter { get; set; }

    [SerializeField] private HalfRadialMenuController radialMenu;
    [SerializeField] private TranslateTextmeshPro optionText;
    [SerializeField] private TranslateTextmeshPro optionDescription;
    [SerializeField] private ResourceText costTemplate;
    [SerializeField] private Transform costContainer;

    private readonly List<ResourceText> costTexts = new();
    private Tile openTile;

    private void Start()
    {
        TileSelectionManager.OnTileSelected += Open;
        TileSelectionManager.OnTileSelectionStarted += OnTileSelectionStarted;
        radialMenu.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        TileSelectionManager.OnTileSelected -= Open;
        TileSelectionManager.OnTileSelectionStarted -= OnTileSelectionStarted;
    }

    private void OnTileSelectionStarted(ITileSelection selection)
    {
        Close();
    }

    /// <summary>
    /// Opens the menu for the tile, or closes it when the tile offers no option.
    /// </summary>
    private void Open(Tile tile)
    {
        var providers = new List<IOptionProvider>();
        var building = tile.GetBuilding();
        if (building)
        {
            providers.Add(building);
        }
        providers.AddRange(tile.GetComponentsInChildren<IOptionProvider>());

        var options = providers.SelectMany(provider => provider.Options)
            .Where(option => OptionFilter == null || OptionFilter(option))
            .ToArray();
        if (options.Length == 0)
        {
            Close();
            return;
        }

        openTile = tile;
        radialMenu.gameObject.SetActive(true);
        radialMenu.SetItems(options.Select(option => new HalfRadialMenuItem
        {
            Icon = option.Icon?.Invoke(),
            Interactable = option.IsValid?.Invoke() ?? true,
            OnSelected = () => ShowDetails(option),
            OnDeselected = () => ShowDetails(null),
            OnClicked = () => Choose(option),
        }).ToArray());

        // The new buttons are the last ones under the menu; the old ones go at the end of the frame.
        var buttons = radialMenu.GetComponentsInChildren<IconButton>();
        for (var i = 0; i < options.Length; i++)
        {
            buttons[buttons.Length - options.Length + i].gameObject.name = options[i].Text();
        }
    }

    public void Close()
    {
        openTile = null;
        ShowDetails(null);
        radialMenu.Clear();
        radialMenu.gameObject.SetActive(false);
    }

    private void Choose(ContextMenuOption option)
    {
        // Validity is checked again, as it may have changed since the menu opened.
        if (!(option.IsValid?.Invoke() ?? true))
        {
            return;
        }

        var tile = openTile;
        option.OnClick();
        if (option.KeepOpen && tile)
        {
            Open(tile);
        }
        else
        {
            Close();
        }
    }

    private void ShowDetails(ContextMenuOption option)
    {
        optionText.setText(option?.Text() ?? "");
        optionDescription.setText(option?.Description?.Invoke() ?? "");

        ResourceText.ShowAll(costTexts, costTemplate, costContainer, option?.Costs ?? new (Resource resource, int cost)[0]);
    }
}
