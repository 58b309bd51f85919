/*
 * Builds the starmap each time the tab is enabled. It spawns one button per planet and places it
 * by running a repulsion simulation on starting points seeded per planet index. Each button is
 * wired to the mission dialogue and to the unlock-cost label. Once every button is placed, a
 * second pass gives each one explicit navigation to the closest button roughly in each direction.
 * Disabling the tab destroys the buttons, so the next enable rebuilds them from scratch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

/// <summary>
/// Handles starmap functionality.
/// </summary>
public class NavigatorTab : Tab 
{

    /// <summary>
    /// Receives the clicked button through each planet button's OnClick event.
    /// </summary>
    [SerializeField]
    private MissionPlanDialogue MissionPlanDialogue;

    [SerializeField]
    private PlanetUIButton planetUIButtonTemplate;

    [SerializeField]
    private RectTransform planetButtonContainer;

    /// <summary>
    /// Filled in planet index order by OnEnable and emptied by OnDisable; Select uses its first
    /// entry and the navigation search scans all of it.
    /// </summary>
    private readonly List<PlanetUIButton> planetButtons = new();

    /// <summary>
    /// Shown only while a locked planet is hovered; the 40 it displays matches the research charged
    /// in PlanetUIButton.OnClickButtonCallback.
    /// </summary>
    [SerializeField]
    private TMPro.TMP_Text ResearchCostText;
    

    private void OnEnable()
    {
        var count = Galaxy.ActiveGalaxy.DEMOPlanets.Length;
        // Starting points come from RandomNormalizedPos, seeded by index, so the same planet count
        // always gives the same layout; 100 repulsion rounds spread them apart.
        var boidPositions = boidSim(
            Enumerable.Range(0, count).Select(RandomNormalizedPos).ToArray(),
            100
        );
        
        for (var i = 0; i < count; i++)
        {

            var planetButton = Instantiate(planetUIButtonTemplate, planetButtonContainer);
            var info = Galaxy.ActiveGalaxy.GetPlanetInfo(i);
            planetButton.Init(info);
            // Normalized positions are centred on the container: with a width of 800, x = 0.75
            // gives 800 * 0.25 = 200.
            planetButton.transform.localPosition = new Vector3(
                planetButtonContainer.rect.width * (boidPositions[i].x - 0.5f),
                planetButtonContainer.rect.height * (boidPositions[i].y - 0.5f),
                0
            );
            planetButton.OnClick += MissionPlanDialogue.Show;
            planetButton.OnHover += ShowUnlockCosts;
            planetButton.OnEndHover += HideUnlockCosts;
            planetButtons.Add(planetButton);
        }

        // Navigation is set in a second pass because each lookup compares against every button's
        // final position.
        foreach (var planetButton in planetButtons)
        {
            planetButton.Button.navigation = new Navigation
            {
                mode = Navigation.Mode.Explicit,
                wrapAround = false,
                selectOnUp = GetPlanetButtonForDirection(planetButton, Vector2.up),
                selectOnLeft = GetPlanetButtonForDirection(planetButton, Vector2.left),
                selectOnDown = GetPlanetButtonForDirection(planetButton, Vector2.down),
                selectOnRight = GetPlanetButtonForDirection(planetButton, Vector2.right)
            };
        }
    }

    /// <summary>
    /// Below difficulty 3 the label is left as it is; otherwise it is shown only for locked
    /// planets, with the fixed cost of 40.
    /// </summary>
    private void ShowUnlockCosts(PlanetInfo planet)
    {
        if ((int)Galaxy.ActiveGalaxy.Difficulty < 3) return;
        ResearchCostText.enabled = !planet.Unlocked;
        if (planet.Unlocked) return;
        ResearchCostText.text = $"<color=red><mspace=.6em>-{40}</mspace></color>";
    }
    
    private void HideUnlockCosts(PlanetInfo planet)
    {
        ResearchCostText.enabled = false;
    }

    /// <summary>
    /// Returns the button to move to from `from` in `direction`, or null when no button lies in
    /// that half-plane, which leaves that direction without a target.
    /// </summary>
    private Selectable GetPlanetButtonForDirection(PlanetUIButton from, Vector2 direction)
    {
        bool IsValidTarget(PlanetUIButton to)
        {
            if(to == from) return false;
            var delta = to.transform.localPosition - from.transform.localPosition;
            // Only targets less than 90 degrees off the direction qualify.
            return Vector2.Dot(direction.normalized, delta.normalized) > 0;
        }
        float CalcScoreForTarget(PlanetUIButton target)
        {
            var delta = target.transform.localPosition - from.transform.localPosition;
            // Lower is better, and direction is a unit vector here: a button straight ahead scores
            // 0 at any distance, while one 50 units away at 45 degrees scores 50 * (1 - 0.707),
            // about 14.6.
            return delta.magnitude * (1 - Vector2.Dot(direction, delta.normalized));
        }

        // OrderBy keeps input order on ties, so among equal scores the earlier button in
        // planetButtons wins.
        var optimal = planetButtons
            .Where(IsValidTarget)
            .ToArray()
            .OrderBy(CalcScoreForTarget)
            .ToArray()
            .FirstOrDefault();
        
        return optimal?.Button;
    }
    
    public override void Select()
    {
        base.Select();
        // Index 0 needs the list to be non-empty, which holds once OnEnable has created at least
        // one planet button.
        UISelectionStack.Select(planetButtons[0].gameObject, 1);
    }

    /// <summary>
    /// Runs `repeats` rounds of repulsion on points in the unit square. Each round reads only the
    /// previous round's positions and writes a new array, so the visiting order has no effect.
    /// </summary>
    private Vector2[] boidSim(Vector2[] points, int repeats = 1)
    {
        for (var r = 0; r < repeats; r++)
        {
            var result = new Vector2[points.Length];

            for (var index = 0; index < points.Length; index++)
            {
                var point = points[index];
                Vector2 repulsion = default;
                var repulsionMagnitude = .005f / points.Length;
                for (var tIndex = 0; tIndex < points.Length; tIndex++)
                {
                    if(tIndex == index) continue;
                    var target = points[tIndex];
                    var delta = point - target;
                    // Inverse-square push away from each other point: the direction of delta
                    // divided twice by its length.
                    repulsion += (delta.normalized / delta.magnitude / delta.magnitude) * repulsionMagnitude;
                }

                var deltaC = point - Vector2.one * .5f;
                // Dividing by the larger axis offset projects the point onto the border of the square
                // of side two around the centre, along its ray from the centre. A point exactly at the
                // centre gives 0/0 here.
                var clampedPos = deltaC / Mathf.Max(Mathf.Abs(deltaC.x), Mathf.Abs(deltaC.y));
                var boundingPos = clampedPos + Vector2.one * .5f;
                
                // deltaB points from the border point back toward this point, so the border pushes
                // inward with total weight 0.005. For (0.9, 0.5): deltaC is (0.4, 0), the border
                // point is (1.5, 0.5), deltaB is (-0.6, 0), and the push is -0.005 / 0.36, about
                // -0.014 in x.
                var deltaB = points[index] - boundingPos;
                
                repulsion += (deltaB.normalized / deltaB.magnitude / deltaB.magnitude) 
                             * repulsionMagnitude
                             * points.Length;
                result[index] = point + repulsion;
                // Clamps to [0, 1], then squeezes into [0.005, 0.995] so every point stays just
                // inside the square.
                result[index] = new Vector2(
                    Mathf.Clamp01(result[index].x) * .99f + .005f,
                    Mathf.Clamp01(result[index].y) * .99f + .005f
                );
            }
            
            points = result;
        }
        return points;
    }
    

    /// <summary>
    /// Seeding with the index gives each planet the same starting point on every call; both
    /// coordinates lie in [0, 1).
    /// </summary>
    private Vector2 RandomNormalizedPos(int index)
    {
        var random = new System.Random(index);
        return new Vector2((float)random.NextDouble(), (float)random.NextDouble());
    }


    private void OnDisable()
    {
        // Destroying and clearing here lets the next OnEnable rebuild the map without duplicate
        // buttons.
        foreach (var planetButton in planetButtons) Destroy(planetButton.gameObject);
        planetButtons.Clear();
    }
}
