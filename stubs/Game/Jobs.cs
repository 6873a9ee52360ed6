// Stand-in for the game: the jobs and toils that the mod's drivers run on.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;

namespace Verse.AI;

/// <summary>
/// The game's TargetIndex also has None, B and C; this stub has only A.
/// </summary>
public enum TargetIndex { A }

public enum PathEndMode { Touch }

public enum JobTag { Misc }

public enum JobCondition { Succeeded, Incompletable, InterruptForced }

public enum ToilCompleteMode { Never, Delay }

public class JobDef : Def
{
    public Type driverClass;
}

public struct LocalTargetInfo
{
    public Thing Thing;

    public static implicit operator LocalTargetInfo(Thing thing) => new LocalTargetInfo { Thing = thing };
}

public class Job
{
    public JobDef def;
    public LocalTargetInfo targetA;
}

public static class JobMaker
{
    public static Job MakeJob(JobDef def, LocalTargetInfo targetA) => new Job { def = def, targetA = targetA };
}

public class Toil
{
    public Action initAction;
    public Action<JobDriver> tickAction;
    public int defaultDuration;
    public ToilCompleteMode defaultCompleteMode;
    public RandomSocialMode socialMode;
}

public static class Toils_Goto
{
    // Steps one cell a tick until the pawn touches the target: stands on its cell or a neighbouring one.
    public static Toil GotoThing(TargetIndex ind, PathEndMode peMode) => new Toil
    {
        tickAction = driver =>
        {
            var from = driver.pawn.Position;
            var to = driver.job.targetA.Thing.Position;
            if (Math.Abs(to.x - from.x) <= 1 && Math.Abs(to.z - from.z) <= 1)
            {
                driver.ReadyForNextToil();
            }
            else
            {
                // Steps straight or diagonally toward the target one cell per tick, ignoring
                // walls, whereas the game pathfinds around obstacles at the pawn's move speed.
                driver.pawn.Position = new IntVec3(from.x + Math.Sign(to.x - from.x), from.z + Math.Sign(to.z - from.z));
            }
        }
    };
}

public abstract class JobDriver
{
    public Pawn pawn;
    public Job job;
    private readonly List<Func<bool>> failConditions = new();
    private List<Toil> toils;
    private int curToilIndex = -1, ticksLeft;

    public abstract bool TryMakePreToilReservations(bool errorOnFailed);

    protected abstract IEnumerable<Toil> MakeNewToils();

    internal void Start()
    {
        toils = MakeNewToils().ToList();
        ReadyForNextToil();
    }

    public void ReadyForNextToil()
    {
        if (++curToilIndex == toils.Count)
        {
            EndJob(JobCondition.Succeeded);
            return;
        }
        ticksLeft = toils[curToilIndex].defaultDuration;
        toils[curToilIndex].initAction?.Invoke();
    }

    internal void DriverTick()
    {
        if (failConditions.Any(fails => fails()))
        {
            EndJob(JobCondition.Incompletable);
            return;
        }
        var toil = toils[curToilIndex];
        toil.tickAction?.Invoke(this);
        if (toil.defaultCompleteMode == ToilCompleteMode.Delay && --ticksLeft <= 0)
        {
            ReadyForNextToil();
        }
    }

    public void FailOn(Func<bool> condition) => failConditions.Add(condition);

    /// <summary>
    /// Both checks ignore ind and always read targetA, while the game checks the target at the
    /// given index.
    /// </summary>
    public void FailOnDestroyedOrNull(TargetIndex ind) => FailOn(() => job.targetA.Thing?.Destroyed ?? true);

    public void FailOnDespawnedOrNull(TargetIndex ind) => FailOn(() => !(job.targetA.Thing?.Spawned ?? false));

    internal void EndJob(JobCondition condition)
    {
        pawn.jobs.curDriver = null;
        Log.Message($"{pawn.LabelShort} {job.def.defName} {condition} at {pawn.Position}");
    }
}

public class Pawn_JobTracker
{
    private readonly Pawn pawn;
    public JobDriver curDriver;

    public Pawn_JobTracker(Pawn pawn) => this.pawn = pawn;

    public bool TryTakeOrderedJob(Job job, JobTag tag)
    {
        var driver = (JobDriver)Activator.CreateInstance(job.def.driverClass);
        driver.pawn = pawn;
        driver.job = job;
        if (!driver.TryMakePreToilReservations(true))
        {
            return false;
        }
        curDriver?.EndJob(JobCondition.InterruptForced);
        curDriver = driver;
        driver.Start();
        return true;
    }

    public void JobTrackerTick() => curDriver?.DriverTick();
}
