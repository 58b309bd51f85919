/// <summary>
/// Groups resources into categories. Each read of MetaResources builds a new array, so changing it
/// affects no other caller.
/// </summary>
public static class ResourceExtensions
{

    public static Resource[] MetaResources => new[]
    { Resource.RESEARCH };
    
    public static bool IsSharedWithinDistributionRadius(this Resource resource)
    {
        return resource is Resource.ENERGY or Resource.FOOD or Resource.WORKERS;
    }

    public static bool IsRefinedIntermediateResource(this Resource resource)
    {
        return resource is Resource.MATERIAL_DUST or Resource.RESEARCH_PARTICLES;
    }

}
