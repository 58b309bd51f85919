using UnityEngine;

[CreateAssetMenu(menuName = "rocket/rockettileconfig")]
public class RocketPartConfig : ScriptableObjectBaseClass
{
    [SerializeField]
    private FloatVariableReference materialNeeded;
    [SerializeField]
    private FloatVariableReference timeNeeded;

    //Technically this is a measure of "kg/s", but consumption occurs in ticks, hence it is by tick
    public float MaterialPerTick => materialNeeded.Value / timeNeeded.Value;
    /// <summary>
    /// Integer demand checked against ConsumedMaterial to decide when the part is finished.
    /// </summary>
    public int TotalMaterialDemand => materialNeeded.ValueInt;

}
