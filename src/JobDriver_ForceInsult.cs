/*
 * Works like the chat driver, but for insults: walk into touch range, face the target, attempt the
 * def named Insult once, then wait 200 ticks. The job fails if the target is destroyed, despawned
 * or dies.
 */
using System.Collections.Generic;
using RimWorld;
using Verse;
using Verse.AI;

namespace ForceTalk
{
    public class JobDriver_ForceInsult : JobDriver
    {
        private Pawn TargetPawn => (Pawn)job.targetA.Thing;

        private const int InsultDurationTicks = 200;

        /// <summary>
        /// No reservation is made, the same as in the chat job.
        /// </summary>
        public override bool TryMakePreToilReservations(bool errorOnFailed)
        {
            return true;
        }

        protected override IEnumerable<Toil> MakeNewToils()
        {
            this.FailOnDestroyedOrNull(TargetIndex.A);
            this.FailOnDespawnedOrNull(TargetIndex.A);
            this.FailOn(() => TargetPawn.Dead);
            yield return Toils_Goto.GotoThing(TargetIndex.A, PathEndMode.Touch);
            var insultToil = new Toil
            {
                initAction = () =>
                {
                    pawn.rotationTracker.FaceCell(TargetPawn.Position);
                    // Unlike the chat driver, this has no fallback def. If Insult is missing, the
                    // pawn only faces the target for the delay.
                    var insultDef = DefDatabase<InteractionDef>.GetNamedSilentFail("Insult");
                    if (insultDef != null)
                    {
                        pawn.interactions.TryInteractWith(TargetPawn, insultDef);
                    }
                },
                defaultDuration = InsultDurationTicks,
                defaultCompleteMode = ToilCompleteMode.Delay,
                socialMode = RandomSocialMode.Off
            };
            yield return insultToil;
        }
    }
}
