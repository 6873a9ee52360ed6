using System.IO;
using System.Linq;
using RimWorld;
using Verse;
using Xunit;

public class ForceTalkTests
{
    /// <summary>
    /// Runs once for the whole class, so the mod folder four levels above the test output is loaded
    /// only once.
    /// </summary>
    static ForceTalkTests() => Program.Load(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

    public ForceTalkTests()
    {
        Program.Pawns.Clear();
        Play("pawn Alice 0 0 colonist", "pawn Bob 6 2 colonist");
    }

    // Types the commands into the stand-in game and returns what they logged.
    private static string[] Play(params string[] commands)
    {
        var first = Log.Messages.Count;
        foreach (var command in commands)
        {
            Program.Run(command);
        }
        return Log.Messages.Skip(first).ToArray();
    }

    [Fact]
    public void LoadingRunsTheModStartWhichPatchesTheMenu()
    {
        Assert.Contains("[ForceTalk] Mod loaded successfully.", Log.Messages);
        Assert.True(Play("menu Alice Bob").Length > 1);
    }

    [Fact]
    public void MenuOffersTalkAndInsultOnlyBetweenAColonistAndAnotherAbleHumanlike()
    {
        Assert.Equal(new[] { "1. Look at Bob", "2. Talk to Bob", "3. Insult Bob" }, Play("menu Alice Bob"));
        Play("pawn Cy 1 1", "pawn Dan 1 1 colonist downed", "pawn Eve 1 1 colonist animal", "pawn Fay 1 1 colonist", "kill Fay");
        foreach (var menu in new[] { "menu Cy Bob", "menu Alice Dan", "menu Alice Eve", "menu Alice Fay", "menu Alice Alice" })
        {
            Assert.Single(Play(menu));
        }
    }

    [Theory]
    [InlineData(2, "Chitchat", 300, "ForceTalk_DoSocialInteraction")]
    [InlineData(3, "Insult", 200, "ForceTalk_DoInsult")]
    public void EntryWalksUpFacesInteractsOnceAndSucceedsAfterItsDelay(int entry, string interaction, int delay, string job)
    {
        // Alice steps diagonally to (2, 2) and then straight to (5, 2), next to Bob, in five
        // ticks. On the sixth tick GotoThing finds her adjacent and moves on to the next toil,
        // whose start logs the interaction.
        Assert.Empty(Play($"click Alice Bob {entry}", "tick 5"));
        Assert.Equal(new[] { $"Alice {interaction} Bob" }, Play("tick 1"));
        Assert.Equal(new IntVec3(6, 2), Program.Pawns[0].rotationTracker.FacedCell);
        Assert.Empty(Play($"tick {delay - 1}"));
        Assert.Equal(new[] { $"Alice {job} Succeeded at (5, 2)" }, Play("tick 1"));
    }

    [Fact]
    public void TalkFailsWithoutInteractingWhenTheTargetDiesOnTheWay()
    {
        var log = Play("click Alice Bob 2", "tick 2", "kill Bob", "tick 1");
        Assert.Equal(new[] { "Alice ForceTalk_DoSocialInteraction Incompletable at (2, 2)" }, log);
    }

    [Fact]
    public void TalkWithoutChitchatUsesTheFirstInteractionWithNoSocialFightChance()
    {
        var defs = DefDatabase<InteractionDef>.AllDefs;
        var chitchat = DefDatabase<InteractionDef>.GetNamed("Chitchat");
        defs.Remove(chitchat);
        defs.Add(new InteractionDef { defName = "KindWords" });
        var log = Play("pawn Cy 1 0", "click Alice Cy 2", "tick 1");
        // Puts Chitchat back in the slot KindWords held, so the shared static database is as it
        // was before for the other tests.
        defs[defs.Count - 1] = chitchat;
        Assert.Equal(new[] { "Alice KindWords Cy" }, log);
    }
}
