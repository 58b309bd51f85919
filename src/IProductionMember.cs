/*
 * Defines what a resource-producing building exposes: tables of base input and output, how many
 * cells around it its output is spread to, and how provided input becomes an efficiency factor.
 * CalcEfficiency scores the provided input against BaseInput using the selected mode and then lets
 * the implementer scale that score through OnCalculateEfficiency. EffectiveOutput multiplies each
 * BaseOutput amount by that factor. RefinedResourceProduction pairs a produced resource with a
 * refined resource and a required count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public interface IProductionMember
{
	public IReadOnlyDictionary<Resource,int> BaseInput { get; }
	public IReadOnlyDictionary<Resource,int> BaseOutput { get; }
	
	public struct RefinedProductionStats
	{
		public Resource refinedResource;
		public int required;

		public RefinedProductionStats(Resource refinedResource, int required)
		{
			this.refinedResource = refinedResource;
			this.required = required;
		}
	}
	public Dictionary<Resource, int> RefinedResourceProgress { get; }
	public bool Disabled { get; }
	public Vector2Int Position { get; }
	public ProductionReport? CurrentProductionReport { get; set; }
	public IReadOnlyDictionary<Resource, RefinedProductionStats> RefinedResourceProduction => new Dictionary<Resource, RefinedProductionStats>();
	/// <summary>
	/// Returns a square of (2r+1)² cells centred on Position, including Position itself, filled
	/// x-major; with the default radius of 1 that is 9 cells from (-1,-1) to (1,1).
	/// </summary>
	public Vector2Int[] DistributionTargets
	{
		get
		{
			var radius = OutputDistributionRadius;
			var arraySize = radius * 2 + 1;
			var targets = new Vector2Int[arraySize * arraySize];
			var index = 0;
			for (var x = -radius; x <= radius; ++x)
			for (var y = -radius; y <= radius; ++y)
			{
				targets[index++] = Position + new Vector2Int(x, y);
			}
			return targets;
		}
	}
	public int OutputDistributionRadius => 1;
	
	public enum InputEfficiencyMode
	 {
		 BinaryMin,
		 LinearMin
	 }
	 public InputEfficiencyMode EfficiencyMode => InputEfficiencyMode.LinearMin;

	 /// <summary>
	 /// Checks run in a fixed order: disabled gives 0, no required inputs gives 1, then null input
	 /// gives 0. Only the switch result passes through OnCalculateEfficiency. LinearMin takes the
	 /// worst fulfilment ratio; for example, needing 4 energy and 2 workers while getting 2 and 2
	 /// gives min(0.5, 1) = 0.5. A requirement of 0 counts as 1. BinaryMin gives 1 only if every
	 /// requirement is fully met.
	 /// </summary>
	 public float CalcEfficiency(IReadOnlyDictionary<Resource,int> providedInput)
	 {
		 if (Disabled)
		 {
			 return 0;
		 }
		 
		 if (BaseInput.Count == 0)
		 {
			 return 1;
		 }

		 if (providedInput == null)
		 {
			 return 0;
		 }
		 
		 var efficiency = EfficiencyMode switch
		 {
			 InputEfficiencyMode.BinaryMin => BaseInput
				 .All(requirement => providedInput.GetValueOrDefault(requirement.Key) >= requirement.Value) ? 1 : 0,
			 InputEfficiencyMode.LinearMin => Mathf.Clamp01(
				 BaseInput.Min(requirement => requirement.Value > 0
					 ? providedInput.GetValueOrDefault(requirement.Key) / (float)requirement.Value
					 : 1)),
			 _ => 0
		 };
		 OnCalculateEfficiency(ref efficiency);
		 return efficiency;
	 }

	public Dictionary<Resource, int> EffectiveOutput(Dictionary<Resource, int> providedInput)
	{
		Dictionary<Resource, int> res = new Dictionary<Resource, int>();
		float efficiency = CalcEfficiency(providedInput);
		foreach (var baseOutput in BaseOutput)
		{
			// Rounds up, so efficiency 0.5 on a base of 3 yields 2, and any positive efficiency
			// yields at least 1 for a positive base amount.
			res[baseOutput.Key] =Mathf.CeilToInt(efficiency * baseOutput.Value);
		}

		return res;
	}

	 /// <summary>
	 /// Default leaves the efficiency unchanged; implementers multiply it by tile attributes.
	 /// </summary>
	 public void OnCalculateEfficiency (ref float EfficiencyOut) { }
}
