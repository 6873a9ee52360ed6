// Stand-in for the game: the Verse members that the mod calls.
using System;
using System.Collections.Generic;
using RimWorld;
using Verse.AI;

namespace Verse;

public class StaticConstructorOnStartup : Attribute { }

public static class Log
{
    public static readonly List<string> Messages = new();

    public static void Message(string text)
    {
        Messages.Add(text);
        Console.WriteLine(text);
    }
}

public struct IntVec3
{
    public int x, z;

    public IntVec3(int x, int z) => (this.x, this.z) = (x, z);

    public override string ToString() => $"({x}, {z})";
}

public class Def
{
    public string defName;
}

public static class DefDatabase<T> where T : Def
{
    public static List<T> AllDefs { get; } = new();

    public static T GetNamedSilentFail(string defName) => AllDefs.Find(d => d.defName == defName);

    /// <summary>
    /// With errorOnFail this stub throws KeyNotFoundException, unlike the game, which logs an error
    /// and returns null.
    /// </summary>
    public static T GetNamed(string defName, bool errorOnFail = true) =>
        GetNamedSilentFail(defName) ?? (errorOnFail ? throw new KeyNotFoundException(defName) : (T)null);
}

public static class Translator
{
    public static readonly Dictionary<string, string> Keyed = new();

    public static string Translate(string key) => Keyed.TryGetValue(key, out var text) ? text : key;
}

public class FloatMenuOption
{
    public string Label;
    public Action action;

    public FloatMenuOption(string label, Action action) => (Label, this.action) = (label, action);
}

public class Thing
{
    public IntVec3 Position;
    public bool Spawned = true, Destroyed;
}

public class RaceProperties
{
    public bool Humanlike = true;
}

public class Pawn : Thing
{
    public string LabelShort;
    public bool Dead, Downed, IsColonistPlayerControlled;
    public RaceProperties RaceProps = new();
    public Pawn_InteractionsTracker interactions;
    public Pawn_JobTracker jobs;
    public Pawn_RotationTracker rotationTracker = new();

    public Pawn() => (interactions, jobs) = (new Pawn_InteractionsTracker(this), new Pawn_JobTracker(this));

    public virtual IEnumerable<FloatMenuOption> GetFloatMenuOptions(Pawn selPawn)
    {
        yield return new FloatMenuOption("Look at " + LabelShort, () => selPawn.rotationTracker.FaceCell(Position));
    }
}

public class Pawn_RotationTracker
{
    public IntVec3 FacedCell;

    public void FaceCell(IntVec3 c) => FacedCell = c;
}
