/*
 * Holds the options offered for the next planet sector. Each option carries its generation
 * modifiers, a selection callback set by whoever creates it, and a name built from random
 * coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SelectNextPlanetSectorUIModel {
  private readonly List<NextPlanetSectorOptionModel> _options;

  /// <summary>
  /// Returns the list passed to the constructor itself, so changes through it affect this model.
  /// </summary>
  public List<NextPlanetSectorOptionModel> Options => _options;

  public SelectNextPlanetSectorUIModel(List<NextPlanetSectorOptionModel> options) {
    _options = options;
  }

  public class NextPlanetSectorOptionModel {
    private Action<NextPlanetSectorOptionModel> onOptionSelected;
    private string name;
    private List<SectorGenerationModifier> _modifiers;

    public string Name => name;
    public List<SectorGenerationModifier> Modifiers => _modifiers;

    public NextPlanetSectorOptionModel(List<SectorGenerationModifier> modifiers) {
      char latDir = Random.value > 0.5f
        ? 'N'
        : 'S';
      char longDir = Random.value > 0.5f
        ? 'E'
        : 'W';
      // Latitude is 0 to 90 and longitude 0 to 180, with random hemisphere letters, for example
      // 45.5° N, 120.25° W. The floats use default formatting in the current culture.
      name = $"{Random.Range(0f, 90f)}° {latDir}, {Random.Range(0f, 180f)}° {longDir}";

      _modifiers = modifiers;
    }

    public Action<NextPlanetSectorOptionModel> OnOptionSelected {
      set => onOptionSelected = value;
      get => onOptionSelected;
    }
  }
}
