/*
 * Postfix on Pawn.GetFloatMenuOptions, where __instance is the clicked pawn and selPawn is the
 * selected one. It passes through every existing option, then appends the chat and insult entries.
 * It adds them only when both pawns can interact, the selected pawn is a player-controlled
 * colonist, and the two pawns differ.
 */
using HarmonyLib;
using RimWorld;
using System.Collections.Generic;
using Verse;
using Verse.AI;

namespace ForceTalk
{
    [HarmonyPatch(typeof(Pawn), "GetFloatMenuOptions")]
    public static class Patch_Pawn_GetFloatMenuOptions
    {
        public static IEnumerable<FloatMenuOption> Postfix(IEnumerable<FloatMenuOption> __result, Pawn __instance, Pawn selPawn)
        {
            // Returning an iterator replaces __result, so the original options must be yielded
            // again or they disappear from the menu.
            foreach (FloatMenuOption option in __result)
            {
                yield return option;
            }

            if (!ForceTalkHelper.CanSocialInteract(selPawn))
            {
                yield break;
            }

            if (!selPawn.IsColonistPlayerControlled)
            {
                yield break;
            }

            if (!ForceTalkHelper.CanSocialInteract(__instance))
            {
                yield break;
            }

            if (__instance == selPawn)
            {
                yield break;
            }

            Pawn target = __instance;
            // The option's action runs only when the entry is clicked, and that is when the job
            // starts.
            yield return new FloatMenuOption(Translator.Translate("ForceTalk_ForceTalkLabel") + " " + target.LabelShort, () =>
            {
                ForceTalkHelper.StartForceTalk(selPawn, target);
            });

            yield return new FloatMenuOption(Translator.Translate("ForceTalk_ForceInsultLabel") + " " + target.LabelShort, () =>
            {
                ForceTalkHelper.StartForceInsult(selPawn, target);
            });
        }
    }
}
