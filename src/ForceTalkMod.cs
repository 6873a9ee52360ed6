/*
 * Applies every Harmony patch in this assembly once at game startup, then logs that loading
 * finished.
 */
using HarmonyLib;
using RimWorld;
using Verse;

namespace ForceTalk
{
    [StaticConstructorOnStartup]
    public static class ForceTalkMod
    {
        static ForceTalkMod()
        {
            var harmony = new Harmony("YourName.ForceTalk");
            harmony.PatchAll();
            Log.Message("[ForceTalk] Mod loaded successfully.");
        }
    }
}
