// Stand-in for the game: the RimWorld members that the mod calls.
using Verse;

namespace RimWorld;

public enum RandomSocialMode { Off }

public class InteractionDef : Def
{
    public float socialFightBaseChance;
}

public class Pawn_InteractionsTracker
{
    private readonly Pawn pawn;

    public Pawn_InteractionsTracker(Pawn pawn) => this.pawn = pawn;

    public void TryInteractWith(Pawn recipient, InteractionDef intDef) =>
        Log.Message($"{pawn.LabelShort} {intDef.defName} {recipient.LabelShort}");
}
