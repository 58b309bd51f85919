using System.Collections.Generic;

/// <summary>
/// What one production member was given and what it finished in the last production step.
/// </summary>
public struct ProductionReport
{
    /// <summary>
    /// Inputs handed to the member per resource; its efficiency is computed from these.
    /// </summary>
    public Dictionary<Resource, int> provided;

    /// <summary>
    /// Finished products of the step (refined from intermediates, or made directly), which the
    /// member adds to its stock in OnBuildingTick. Only amounts above zero are listed.
    /// </summary>
    public Dictionary<Resource, int> refined;

    public ProductionReport(Dictionary<Resource, int> provided, Dictionary<Resource, int> refined)
    {
        this.provided = provided;
        this.refined = refined;
    }
}
