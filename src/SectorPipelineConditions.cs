/*
 * Holds condition assets that decide, for a WorldInGeneration, whether a sector pipeline step
 * applies. Each condition reads one value from the world's context and compares it, while
 * BooleanLogic combines two other condition assets, so whole condition trees can be built as
 * assets in the editor.
 */
using UnityEngine;

public abstract class SectorPipelineStepCondition : ScriptableObject {
    public abstract bool Evaluate(WorldInGeneration world);
}

[CreateAssetMenu(menuName = "planetGeneration/conditions/ResourceCondition")]
public class ResourceCondition : SectorPipelineStepCondition {
    public Resource resource;

    public enum CompareOp {
        Greater,
        Less,
        GEqual,
        LEqual,
        NEqual,
        Equal,
    }
    public CompareOp compareOperator;
    public int compareValue;

    public override bool Evaluate(WorldInGeneration world) {
        // A missing resource dictionary or resource yields false for every operator, NEqual
        // included.
        if (world.context.Resources == null ||
            !world.context.Resources.TryGetValue(resource, out var value)) {
            return false;
        }

        // Compares as value-operator-compareValue: with Greater, compareValue 3 and value 5 this
        // gives true. An enum value outside the listed ones falls to true.
        return compareOperator switch {
            CompareOp.Greater => value > compareValue,
            CompareOp.Less => value < compareValue,
            CompareOp.GEqual => value >= compareValue,
            CompareOp.LEqual => value <= compareValue,
            CompareOp.NEqual => value != compareValue,
            CompareOp.Equal => value == compareValue,
            _ => true
        };
    }
}

[CreateAssetMenuAttribute(menuName = "planetGeneration/conditions/SectorIDCondition")]
public class SectorIDCondition : SectorPipelineStepCondition {
    public enum CompareOp {
        Greater,
        Less,
        GEqual,
        LEqual,
        NEqual,
        Equal,
    }
    public CompareOp compareOperator;
    public int compareValue;

    // if 0 or less, no modulo
    public int modulo = -1;

    public override bool Evaluate(WorldInGeneration world) {
        // With SectorID 7 and modulo 3 the value is 1, so Equal with compareValue 1 is true; C# %
        // keeps the sign of a negative SectorID.
        int value = modulo > 0 ? world.context.SectorID % modulo : world.context.SectorID;

        return compareOperator switch {
            CompareOp.Greater => value > compareValue,
            CompareOp.Less => value < compareValue,
            CompareOp.GEqual => value >= compareValue,
            CompareOp.LEqual => value <= compareValue,
            CompareOp.NEqual => value != compareValue,
            CompareOp.Equal => value == compareValue,
            _ => true
        };
    }
}

[CreateAssetMenuAttribute(menuName = "planetGeneration/conditions/ShipPieceFoundCondition")]
public class ShipPieceFound : SectorPipelineStepCondition
{
    public override bool Evaluate(WorldInGeneration world) {
        return world.context.ShipPieceRetrieved;
    }
}

[CreateAssetMenuAttribute(menuName = "planetGeneration/conditions/BooleanLogicCondition")]
public class BooleanLogic : SectorPipelineStepCondition {
    public enum BooleanOp
    {
        AND,
        OR,
        NOT,
        NOR,
        NAND,
        XOR
    }
    public BooleanOp compareOperator;

    public SectorPipelineStepCondition A;
    /// <summary>
    /// Not read by the NOT operator.
    /// </summary>
    public SectorPipelineStepCondition B;

    public override bool Evaluate(WorldInGeneration world) {
        // AND, OR, NAND and NOR short-circuit, so B is skipped when A decides the result; XOR
        // always evaluates both.
        return compareOperator switch {
            BooleanOp.NOT => !A.Evaluate(world),
            BooleanOp.AND => A.Evaluate(world) && B.Evaluate(world),
            BooleanOp.NAND => !A.Evaluate(world) || !B.Evaluate(world),
            BooleanOp.OR => A.Evaluate(world) || B.Evaluate(world),
            BooleanOp.NOR => !A.Evaluate(world) && !B.Evaluate(world),
            BooleanOp.XOR => A.Evaluate(world) ^ B.Evaluate(world),
            _ => true
        };
    }
}
