// Stand-in for the Unity engine: not the engine.
using System;

namespace Unity.Jobs
{
    /// <summary>A job run once per index.</summary>
    public interface IJobParallelFor
    {
        void Execute(int index);
    }

    /// <summary>Jobs here run at once when scheduled, so Complete has nothing to wait for.</summary>
    public struct JobHandle
    {
        public void Complete() { }
    }

    public static class IJobParallelForExtensions
    {
        /// <summary>Runs the job for every index 0..arrayLength-1 right away, in order.</summary>
        public static JobHandle Schedule<T>(this T jobData, int arrayLength, int innerloopBatchCount, JobHandle dependsOn = default)
            where T : struct, IJobParallelFor
        {
            for (int i = 0; i < arrayLength; i++) jobData.Execute(i);
            return default;
        }
    }
}

namespace Unity.Burst
{
    /// <summary>Asks Unity to compile a job with Burst; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method)]
    public sealed class BurstCompileAttribute : Attribute { }
}
