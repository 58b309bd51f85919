using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Norrevel.UI.BuildMenu
{
    /// <summary>
    /// The build menu: a radial menu of the buildings the visibility config offers, with the name,
    /// description and costs of the highlighted one. It runs as a gameplay input state, so it only
    /// opens while no state that cannot be cancelled (such as placing the main building) holds the
    /// input; choosing a building starts its tile selection, which closes the menu. The keys Build0
    /// to Build6 choose the building in that slot of the menu at once.
    /// </summary>
    public class BuildMenuController : MonoBehaviour, IGameplayInputState
    {
        [SerializeField] private BuildMenuVisibilityConfig visibilityConfig;
        [SerializeField] private RadialMenu radialMenu;
        [SerializeField] private BuildingTileSelection buildingTileSelection;
        [SerializeField] private TileSelectionManager tileSelectionManager;

        [Header("Highlighted building")]
        [SerializeField] private TranslateTextmeshPro buildingName;
        [SerializeField] private TranslateTextmeshPro buildingDescription;
        [SerializeField] private ResourceText costTemplate;
        [SerializeField] private Transform costContainer;

        [Header("Raised by PlayerCommands")]
        [SerializeField] private FloatValueGameEvent openBuildMenuGameEvent;
        [SerializeField] private FloatValueGameEvent buildGameEvent;
        [SerializeField] private FloatValueGameEvent closeActiveCircleMenu;
        [SerializeField] private FloatValueGameEvent selectHighlightedAndCloseCircleMenuGameEvent;
        [SerializeField] private FloatValueGameEvent circleMenuDirection;
        [SerializeField] private FloatValueGameEvent cancelBuildMode;

        private readonly List<ResourceText> costTexts = new();
        private bool isOpen;

        public bool Cancellable => true;

        private void Start()
        {
            openBuildMenuGameEvent.register(OnOpenBuildMenu);
            buildGameEvent.register(OnBuild);
            closeActiveCircleMenu.register(OnClose);
            selectHighlightedAndCloseCircleMenuGameEvent.register(OnSelectHighlighted);
            circleMenuDirection.register(OnDirection);
            cancelBuildMode.register(OnCancelBuildMode);
            radialMenu.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            openBuildMenuGameEvent.unregister(OnOpenBuildMenu);
            buildGameEvent.unregister(OnBuild);
            closeActiveCircleMenu.unregister(OnClose);
            selectHighlightedAndCloseCircleMenuGameEvent.unregister(OnSelectHighlighted);
            circleMenuDirection.unregister(OnDirection);
            cancelBuildMode.unregister(OnCancelBuildMode);
        }

        /// <summary>
        /// Opens the menu unless the input is held by a state that cannot be cancelled; a running
        /// building placement is cancelled by it.
        /// </summary>
        public void Open()
        {
            GameplayInputHandler.Instance.TryEnterState(this);
        }

        public void Close()
        {
            if (isOpen)
            {
                GameplayInputHandler.Instance.ExitStateFinished();
            }
        }

        public void OnEnterState(GameplayInput input)
        {
            isOpen = true;
            // Checked on every opening, as the tutorial filter and the unlocked types change.
            var buildings = visibilityConfig.Buildings.Where(visibilityConfig.IsAvailable).ToArray();
            // Active first, so the layout counts the new entries.
            radialMenu.gameObject.SetActive(true);
            radialMenu.Contents = buildings.Select(building => new RadialMenu.Content(building.Icon,
                building.NameTranslationKey, () => Choose(building), () => ShowDetails(building))).ToArray();
        }

        public void OnExitState(GameplayInput input)
        {
            isOpen = false;
            radialMenu.Contents = new RadialMenu.Content[0];
            ShowDetails(null);
            radialMenu.gameObject.SetActive(false);
        }

        /// <summary>
        /// Starting the building's tile selection replaces this state, which closes the menu.
        /// </summary>
        private void Choose(AbstractBuilding building)
        {
            buildingTileSelection.EnterBuildProcess(building);
        }

        private void OnOpenBuildMenu(GameEvent<float>.GameEventPayload payload)
        {
            Open();
        }

        /// <summary>
        /// The value is the slot; a slot the menu does not fill does nothing and leaves it open.
        /// </summary>
        private void OnBuild(GameEvent<float>.GameEventPayload payload)
        {
            Open();
            if (isOpen)
            {
                radialMenu.ClickButton(Mathf.RoundToInt(payload.Value));
            }
        }

        private void OnClose(GameEvent<float>.GameEventPayload payload)
        {
            Close();
        }

        private void OnSelectHighlighted(GameEvent<float>.GameEventPayload payload)
        {
            if (isOpen)
            {
                radialMenu.ClickButton(radialMenu.HighlightIndex);
            }
            Close();
        }

        /// <summary>
        /// The value is a clockwise angle from up; each slot is centred on its icon, so half a slot
        /// is added before the angle is mapped to a slot.
        /// </summary>
        private void OnDirection(GameEvent<float>.GameEventPayload payload)
        {
            if (!isOpen || radialMenu.SegmentCount == 0)
            {
                return;
            }
            radialMenu.HighlightIndex = radialMenu.AngleToIndex(payload.Value + 180f / radialMenu.SegmentCount, radialMenu.SegmentCount);
            radialMenu.Contents[radialMenu.HighlightIndex].HighlightCallback?.Invoke();
        }

        private void OnCancelBuildMode(GameEvent<float>.GameEventPayload payload)
        {
            tileSelectionManager.CancelTileSelection();
        }

        private void ShowDetails(AbstractBuilding building)
        {
            buildingName.setText(building != null ? building.NameTranslationKey : "");
            buildingDescription.setText(building != null ? building.DescriptionTranslationKey : "");

            ResourceText.ShowAll(costTexts, costTemplate, costContainer,
                building != null ? building.ConstructionCosts.Select(cost => (cost.Key, cost.Value)) : Enumerable.Empty<(Resource, int)>());
        }
    }
}
