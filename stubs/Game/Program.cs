// Stand-in for the game: loads a mod folder as the game does, then plays typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using Verse.AI;

namespace Verse;

public static class Program
{
    public static readonly List<Pawn> Pawns = new();

    private static IEnumerable<XElement> Xml(params string[] folder) =>
        Directory.GetFiles(Path.Combine(folder), "*.xml", SearchOption.AllDirectories).SelectMany(f => XDocument.Load(f).Root.Elements());

    public static void Load(string modFolder)
    {
        var types = Directory.GetFiles(Path.Combine(modFolder, "Assemblies"), "*.dll").SelectMany(f => Assembly.LoadFrom(f).GetTypes()).ToList();
        // Only these two interaction defs exist, added in code; the game loads its interaction
        // defs from its data files.
        DefDatabase<InteractionDef>.AllDefs.Add(new InteractionDef { defName = "Chitchat" });
        DefDatabase<InteractionDef>.AllDefs.Add(new InteractionDef { defName = "Insult", socialFightBaseChance = 0.005f });
        // Reads only JobDef elements and only their defName and driverClass, whereas the game
        // loads every kind of def and all of their fields.
        foreach (var def in Xml(modFolder, "Defs").Where(e => e.Name == "JobDef"))
        {
            var driverClass = types.Find(t => t.FullName == def.Element("driverClass").Value);
            DefDatabase<JobDef>.AllDefs.Add(new JobDef { defName = def.Element("defName").Value, driverClass = driverClass });
        }
        foreach (var entry in Xml(modFolder, "Languages", "English", "Keyed"))
        {
            Translator.Keyed[entry.Name.LocalName] = entry.Value;
        }
        foreach (var type in types.Where(t => t.IsDefined(typeof(StaticConstructorOnStartup))))
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        }
    }

    private static Pawn Named(string name) => Pawns.Find(p => p.LabelShort == name);

    private static List<FloatMenuOption> Menu(string[] w) => Named(w[2]).GetFloatMenuOptions(Named(w[1])).ToList();

    public static void Main(string[] args)
    {
        Load(args[0]);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
        }
    }

    public static void Run(string command)
    {
        var w = command.Split(' ');
        switch (w[0])
        {
            case "pawn":
                var pawn = new Pawn { LabelShort = w[1], Position = new IntVec3(int.Parse(w[2]), int.Parse(w[3])) };
                pawn.IsColonistPlayerControlled = w.Contains("colonist");
                pawn.Downed = w.Contains("downed");
                pawn.RaceProps.Humanlike = !w.Contains("animal");
                Pawns.Add(pawn);
                break;
            case "menu":
                var options = Menu(w);
                for (var i = 0; i < options.Count; i++)
                {
                    Log.Message($"{i + 1}. {options[i].Label}");
                }
                break;
            case "click":
                Menu(w)[int.Parse(w[3]) - 1].action();
                break;
            case "tick":
                for (var i = int.Parse(w[1]); i > 0; i--)
                {
                    Pawns.ForEach(p => p.jobs.JobTrackerTick());
                }
                break;
            case "kill":
                Named(w[1]).Dead = true;
                break;
        }
    }
}
