/*
 * Builds the choice of the next planet sector and creates the chosen one. createNextSector stores
 * the callback and counter, pauses the game, and sends a UI model whose options all route back to
 * select. select resumes the game and calls finalizeCreation, which instantiates and initialises
 * the sector. With zero choices the sector is created at once, without a pause and with no
 * modifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SectorGeneration
{
    public Action<PlanetSector> OnGameworldCreated
    {
        get { return onGameworldCreated; }
        set { onGameworldCreated = value; }
    }

    private readonly SectorGenerationConfig config;
    private Action<PlanetSector> onGameworldCreated;
    private GameworldCreatedCallback callback;
    private int gameworldCreatedCounter;
    private Guid pauseHandle;

    public SectorGeneration(SectorGenerationConfig config)
    {
        this.config = config;
    }

    public void createNextSector(GameworldCreatedCallback callback, int gameworldCreatedCounter, int sectorChoiceCount)
    {
        this.callback = callback;
        this.gameworldCreatedCounter = gameworldCreatedCounter;

        if (sectorChoiceCount == 0)
        {
            finalizeCreation(null);
            return;
        }

        List<SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel> options = new List<SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel>();

        // Each option starts from a shuffled combination of groups whose size is twice the
        // per-card amount; for example, an amount of 2 gives four-group combinations.
        var modifierCombinationsPerOption = config.AvailableGroups.
            GetKCombs(config.AmountOfModsToSelectPerCard.ValueInt * 2).
            ToList();
        modifierCombinationsPerOption.Shuffle();

        // The number of combinations caps how many options the loop makes. The group-0 option and
        // the empty option below are always added, so the UI gets two more options than the loop
        // makes.
        for (int i = 0; i < Mathf.Min(sectorChoiceCount, modifierCombinationsPerOption.Count); i++)
        {
            selectMods(modifierCombinationsPerOption[i], out var selectedModifiers);
            options.Add(createOption(selectedModifiers));
        }
        options.Add(createOption(config.AvailableGroups[0].GroupEntries));
        options.Add(createOption(new List<SectorGenerationModifier>()));    //nothing option

        var uiModel = new SelectNextPlanetSectorUIModel(options);
        // A default Guid means no pause is held, so a second call before select does not pause
        // twice.
        if (pauseHandle == default)
        {
            WorldSpeedControl.PauseGame(out pauseHandle);
        }

        GlobalEvents.ShowNextPlanetSectorUI?.Invoke(uiModel);
    }

    public delegate void GameworldCreatedCallback(PlanetSector gameworld);

    private SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel createOption(List<SectorGenerationModifier> modifiers)
    {
        var option = new SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel(modifiers);
        option.OnOptionSelected += select;
        return option;
    }

    public void select(SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel option)
    {
        // The handle is reset so the next createNextSector pauses again.
        WorldSpeedControl.ContinueGame(pauseHandle);
        pauseHandle = default;
        finalizeCreation(option);
    }

    private void finalizeCreation(SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel nextGameworldOptionModel)
    {
        var selectedModifiers = extractMods(nextGameworldOptionModel);

        var sectorGO = GameObject.Instantiate(config.GameworldPrefab, Vector3.zero, Quaternion.identity);
        var sector = sectorGO.GetComponent<PlanetSector>();
        // The creation callback receives the sector before Init runs; onGameworldCreated receives
        // it only after.
        callback?.Invoke(sector);
        sector.Init(gameworldCreatedCounter, selectedModifiers);
        onGameworldCreated?.Invoke(sector);
    }

    private List<SectorGenerationModifier> extractMods(SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel nextGameworldOptionModel)
    {
        if (nextGameworldOptionModel == null)
        {
            return new List<SectorGenerationModifier>();
        }

        return nextGameworldOptionModel.Modifiers;
    }

    private void selectMods(IEnumerable<SectorGenerationModifierGroup> gameworldGenerationModifierGroups, out List<SectorGenerationModifier> modifiers)
    {
        modifiers = new List<SectorGenerationModifier>();

        var groups = gameworldGenerationModifierGroups.ToList();
        int groupIndex = 0;
        // Picks one random modifier from each of the first AmountOfModsToSelectPerCard groups of
        // the combination, so with an amount of 2 and a four-group combination the last two groups
        // go unused.
        for (var i = 0; i < config.AmountOfModsToSelectPerCard.ValueInt; i++)
        {
            modifiers.Add(groups[groupIndex].getRandom());
            groupIndex++;
        }
    }
}
