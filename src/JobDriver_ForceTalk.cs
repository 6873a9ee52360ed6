/*
 * Drives an ordered chat. The pawn paths until it touches the target, then one toil faces the
 * target, attempts a single social interaction and holds for a fixed delay. The fail conditions
 * are registered first, so the job ends at any step if the target is destroyed, despawned or dies.
 */
using System.Collections.Generic;
using System.Linq;
using RimWorld;
using Verse;
using Verse.AI;

namespace ForceTalk
{
    public class JobDriver_ForceTalk : JobDriver
    {
        private Pawn TargetPawn => (Pawn)job.targetA.Thing;

        private const int TalkDurationTicks = 300;

        public override bool TryMakePreToilReservations(bool errorOnFailed)
        {
            // Returns true without reserving the target, so several pawns can be ordered to talk
            // to the same pawn at once.
            return true;
        }

        protected override IEnumerable<Toil> MakeNewToils()
        {
            this.FailOnDestroyedOrNull(TargetIndex.A);
            this.FailOnDespawnedOrNull(TargetIndex.A);
            this.FailOn(() => TargetPawn.Dead);
            yield return Toils_Goto.GotoThing(TargetIndex.A, PathEndMode.Touch);
            var talkToil = new Toil
            {
                initAction = () =>
                {
                    pawn.rotationTracker.FaceCell(TargetPawn.Position);
                    // If no def named Chitchat is loaded, this takes the first interaction whose
                    // social fight base chance is zero or below. If none qualifies, the toil still
                    // waits its 300 ticks without interacting.
                    var interactionDef = DefDatabase<InteractionDef>.GetNamedSilentFail("Chitchat")
                        ?? DefDatabase<InteractionDef>.AllDefs.FirstOrDefault(d => d.socialFightBaseChance <= 0f);
                    if (interactionDef != null)
                    {
                        pawn.interactions.TryInteractWith(TargetPawn, interactionDef);
                    }
                },
                defaultDuration = TalkDurationTicks,
                defaultCompleteMode = ToilCompleteMode.Delay,
                socialMode = RandomSocialMode.Off
            };
            yield return talkToil;
        }
    }
}
