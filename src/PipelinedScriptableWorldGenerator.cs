/*
 * Builds a sector's island by running ordered generation steps over a WorldInGeneration, retrying
 * until it passes validation. Generate seeds Unity's Random, sizes the world by difficulty, then
 * on each attempt builds an island, runs Apply and checks Validate. Apply walks one flat step list
 * split into four passes by the stored counts. Each pass runs its own steps, then the modifier
 * steps inserted at that pass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "planetGeneration/PipelinedScriptableWorldGenerator")]
public class PipelinedScriptableWorldGenerator : ScriptableWorldGenerator
{
    public TileConfig BaseTileConfig;
    
    [SerializeField, HideInInspector] 
    public List<ScriptableWorldGenerationStep> worldGenerationPipelineSteps = new();

    [SerializeField, HideInInspector]
    public int IslandShapePipelineStepCount;
    [SerializeField, HideInInspector]
    public int TerrainHeightPipelineStepCount;
    [SerializeField, HideInInspector]
    public int MultiTileFeaturesPipelineStepCount;
    [SerializeField, HideInInspector]
    public int SingleTileFeaturesPipelineStepCount;
    
    public enum PipelinePass
    {
        IslandShape = 0,
        TerrainHeight = 1,
        MultiTileFeatures = 2,
        SingleTileFeatures = 3
    }

    /// <summary>
    /// Indexed by PipelinePass value; a new array is built on each access.
    /// </summary>
    private int[] PassStepCounts => new[]
    {
        IslandShapePipelineStepCount,
        TerrainHeightPipelineStepCount,
        MultiTileFeaturesPipelineStepCount,
        SingleTileFeaturesPipelineStepCount
    };

    private (int,int) computeWidthHeight()
    {
        if (Galaxy.ActiveGalaxy.Difficulty == Difficulty.TUTORIAL)
        {
            // This reads as TUTORIAL's int value minus one (-1), capped at 2, so both dimensions
            // grow by one rather than by the inverse value (four) of the branch below.
            int sizeReduction = Galaxy.ActiveGalaxy.Difficulty.AsInt() - 1;
            sizeReduction = Mathf.Min(2, sizeReduction);
            return (Width - sizeReduction, Length - sizeReduction);
        }
        else
        {
            // For example, an inverse value of 2 turns a 10 by 8 generator into 12 by 10.
            int invDiff = Galaxy.ActiveGalaxy.Difficulty.InverseValue();
            return (Width + invDiff, Length + invDiff);
        }
    }

    public override List<Tile> Generate(PlanetSector sector, Transform rootForTiles, Tile tileBasePrefab, List<SectorGenerationModifier> mods)
    {
        // A null sector seeds with 0. The seed is set once before the loop, not once per attempt.
        Random.InitState(sector?.Seed ?? 0);
        var (w, l) = computeWidthHeight();
        WorldInGeneration world = null;
        for (int i = 0; i < 500; i++)
        {
            // ShipPieceRetrieved is true when exactly one of PieceCollected and
            // HasUncollectedPiece is true.
            world = WorldInGeneration.IslandWorld(BaseTileConfig, 0.0f, w, l,
                  new WorldInGeneration.Context
                  {
                      SectorID = sector.Index, PlanetID = sector.Planet.info.Index,
                      Resources = sector.Planet.GlobalResources,
                      ShipPieceRetrieved = Galaxy.CurrentExcursion.PieceCollected ^ Galaxy.CurrentExcursion.PlanetInfo.HasUncollectedPiece
                });
            Apply(world, mods);
            if (Validate(world, sector, mods))
            {
                break;
            }
            // After the last failed attempt the error is logged, but the unvalidated world is
            // still instantiated below.
            if(i == 499){
                Debug.LogError($"Seed Validators could not be satisfied within {500} attempts");
            }
        }
        
        return world.Instantiate(sector, rootForTiles, tileBasePrefab);
    }

    public WorldInGeneration Apply(WorldInGeneration world, List<SectorGenerationModifier> mods)
    {
        int passStartIndex = 0;
        for (int pass = 0; pass < PassStepCounts.Length; pass++)
        {
            for (int i = 0; i < PassStepCounts[pass]; i++)
            {
                var step = worldGenerationPipelineSteps[i + passStartIndex];
                // A step with no conditions runs, and its conditions see the world as changed by
                // earlier steps.
                if (step.Conditions.All(c => c.Evaluate(world)))
                {
                    step.ModifyWorld(world);
                }
            }

            // Modifiers are matched by casting InsertionPoint to int, so they run after the
            // pipeline steps of the pass with that value.
            foreach (var sectorGenerationModifier in mods
                         .Where(mod => (int)mod.InsertionPoint == pass)
                         .SelectMany(mod => mod.Steps)
                    )
            {
                if (sectorGenerationModifier.Conditions.All(c => c.Evaluate(world)))
                {
                    sectorGenerationModifier.ModifyWorld(world);
                }
            }
            
            // passStartIndex is the index of the first step of the next pass, e.g. counts 2,3 put
            // TerrainHeight at indices 2..4.
            passStartIndex += PassStepCounts[pass];
        }

        return world;
    }

    private bool Validate(WorldInGeneration world, PlanetSector sector,List<SectorGenerationModifier> mods)
    {
        // The combined tag needs both Solid and Nature on a tile, since HasFlag checks every bit.
        if (world.LargestTileCluster(TileTag.Solid|TileTag.Nature) < 3)
        {
            return false;
        }
        
        if (world.AmountOfTiles(TileTag.Mineral) < 2)
        {
            return false;
        }

        // The river checks apply whenever such a step is listed, even if its conditions kept it
        // from running.
        if (worldGenerationPipelineSteps.Concat(mods.SelectMany(mod => mod.Steps))
            .Any(step => step is CarveRiverLocalMinimaBased))
        {
            if (world.AmountOfN4EdgeTiles(TileTag.Liquid) < 2)
            {
                return false;
            }

            if (world.AmountOfTiles(TileTag.Liquid) < 6)
            {
                return false;
            }
        }
        
        return true;
    }
}
