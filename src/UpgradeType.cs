/// <summary>
/// Provides four IPermUpgrade effects for a planet excursion: changing a ModifyableInt or
/// ModifyableFloat by an operation and amount, adding building types to the planet's unlocked set,
/// or overwriting a ModifyableBool with true. Each effect passes the planet along with its change.
/// </summary>
public class ChangeModifyableIntUpgrade : IPermUpgrade
{
    readonly ModifyableInt modifyableInt;
    readonly int amount;
    readonly Operation operation;

    public ChangeModifyableIntUpgrade(ModifyableInt modifyableInt, int amount, Operation operation)
    {
        this.modifyableInt = modifyableInt;
        this.amount = amount;
        this.operation = operation;
    }

    /// <summary>
    /// The int amount is used as given. Div wraps x / amount in its own modifier instead of a
    /// multiplier, which keeps integer rounding.
    /// </summary>
    public void ApplyToPlanetExcursion(Planet planet)
    {
        switch (operation)
        {
            case Operation.Incr: modifyableInt.Add(amount, planet); break;
            case Operation.Decr: modifyableInt.Add(-amount, planet); break;
            case Operation.Mul: modifyableInt.Multiply(amount, planet); break;
            // Integer division of the value by amount, rounded toward zero. A zero amount does
            // nothing.
            case Operation.Div: if(amount != 0) modifyableInt.AddModifier(new DivisiveModifier(amount), planet); break;
        }
    }

    /// <summary>
    /// For amount 3, the function maps 7 to 2 and -7 to -2.
    /// </summary>
    private class DivisiveModifier : ModifyableVariable<int>.IModifier
    {
        readonly int amount;
        public DivisiveModifier(int amount) => this.amount = amount;
        public int Priority => 1;
        public System.Func<int, int> Function => x => x / amount;
    }

    public enum Operation { Incr, Decr, Mul, Div }
}

public class ChangeModifyableVariableUpgrade : IPermUpgrade
{
    readonly ModifyableFloat modifyableFloat;
    readonly float amount;
    readonly Operation operation;

    public ChangeModifyableVariableUpgrade(ModifyableFloat modifyableFloat, float amount, Operation operation)
    {
        this.modifyableFloat = modifyableFloat;
        this.amount = amount;
        this.operation = operation;
    }

    public void ApplyToPlanetExcursion(Planet planet)
    {
        switch (operation)
        {
            case Operation.Incr: modifyableFloat.Add(amount, planet); break;
            case Operation.Decr: modifyableFloat.Add(-amount, planet); break;
            case Operation.Mul: modifyableFloat.Multiply(amount, planet); break;
            // Division becomes multiplication by the reciprocal, so dividing by 4 multiplies by
            // 0.25. A zero amount changes nothing.
            case Operation.Div: if(amount != 0) modifyableFloat.Multiply(1.0f / amount, planet); break;
        }
    }

    public enum Operation { Incr, Decr, Mul, Div }
}

public class UnlockBuildingsUpgrade : IPermUpgrade
{
    public System.Type[] buildings;

    public UnlockBuildingsUpgrade(params System.Type[] buildings)
    {
        this.buildings = buildings;
    }

    /// <summary>
    /// Adds every stored type. An upgrade built with no types adds none.
    /// </summary>
    public void ApplyToPlanetExcursion(Planet planet)
    {
        foreach(System.Type type in buildings)
            planet.UnlockedBuildingTypes.Add(type);
    }
}

public class UnlockFeatureUpgrade : IPermUpgrade
{
    readonly ModifyableBool featureVariable;

    public UnlockFeatureUpgrade(ModifyableBool boolVariable)
    {
        this.featureVariable = boolVariable;
    }

    public void ApplyToPlanetExcursion(Planet planet)
    {
        // Sets the value to true for this planet, whatever it was before.
        featureVariable.Overwrite(true, planet);
    }
}
