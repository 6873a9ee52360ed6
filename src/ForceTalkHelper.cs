/*
 * Holds the eligibility check that the menu patch applies to both pawns, and the two starters that
 * issue the jobs as player orders.
 */
using Verse;
using Verse.AI;

namespace ForceTalk
{
    public static class ForceTalkHelper
    {
        public static bool CanSocialInteract(Pawn pawn)
        {
            // The null check comes first so that the later member accesses cannot throw. Downed or
            // unspawned pawns are rejected as well.
            if (pawn == null || pawn.Dead || pawn.Downed || !pawn.Spawned)
            {
                return false;
            }
            if (pawn.interactions == null)
            {
                return false;
            }
            if (!pawn.RaceProps.Humanlike)
            {
                return false;
            }
            return true;
        }

        public static void StartForceTalk(Pawn initiator, Pawn target)
        {
            var job = JobMaker.MakeJob(DefDatabase<JobDef>.GetNamed("ForceTalk_DoSocialInteraction", true), target);
            // An ordered job interrupts whatever the initiator is doing, in the same way as a
            // right-click command.
            initiator.jobs.TryTakeOrderedJob(job, JobTag.Misc);
        }

        public static void StartForceInsult(Pawn initiator, Pawn target)
        {
            var job = JobMaker.MakeJob(DefDatabase<JobDef>.GetNamed("ForceTalk_DoInsult", true), target);
            initiator.jobs.TryTakeOrderedJob(job, JobTag.Misc);
        }
    }
}
