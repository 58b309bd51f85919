using UnityEngine;

public interface ISectorBasedObject {

	/// <summary> Determines to which Sector this object belongs to. </summary>
	public PlanetSector Sector();
}
