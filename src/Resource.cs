/*
 * Resource kinds with fixed numeric values; the declaration order does not follow numeric order.
 */
using System;

[Serializable]
public enum Resource {
	FROZEN_SETTLERS		= 0,
	MATERIAL			= 4,
	MATERIAL_DUST		= 6,
	RESEARCH			= 5,
	RESEARCH_PARTICLES  = 7,

	WORKERS    = 1,
	ENERGY     = 2,
	FOOD	   = 3
}
