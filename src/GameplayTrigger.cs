/*
 * Wraps a boolean check so conditions can be initialized, disposed, evaluated as bool and
 * combined. The operators delegate to a factory for sequence, all and any composition.
 */
using System;
using UnityEngine;
using UnityEngine.Events;


 public class GameplayTrigger : IDisposable
 {
     public delegate bool Check();
     
     protected Check check;

     public GameplayTrigger(Check check)
     {
         this.check = check;
     }

     public virtual void Initialize() { }
     public virtual void Dispose() { }

     /// <summary>
     /// A null trigger or a null check evaluates as true, so a missing condition never blocks.
     /// </summary>
     public static implicit operator bool(GameplayTrigger trigger)
     {
         return trigger?.check?.Invoke() ?? true;
     }

     /// <summary>
     /// The resulting Func calls the trigger's current check delegate each time it is invoked.
     /// </summary>
     public static implicit operator Func<bool>(GameplayTrigger trigger)
     {
         return new Func<bool>(trigger.check.Invoke);
     }

     public static implicit operator GameplayTrigger(Check check)
     {
         return new GameplayTrigger(check);
     }
     
     /// <summary>
     /// A null Func becomes a trigger that is always satisfied.
     /// </summary>
     public static implicit operator GameplayTrigger(Func<bool> check)
     {
         return new GameplayTrigger(check is not null ? check.Invoke : () => true);
     }
     
     /// <summary>
     /// The + operator builds a sequence: B is considered only after A is satisfied, while &amp;
     /// needs both and | needs either.
     /// </summary>
     public static GameplayTrigger operator +(GameplayTrigger A, GameplayTrigger B) =>
         GameplayTriggerFactory.Sequential(A, B);

     public static GameplayTrigger operator &(GameplayTrigger A, GameplayTrigger B) =>
         GameplayTriggerFactory.AllTrigger(A, B);
     
     public static GameplayTrigger operator |(GameplayTrigger A, GameplayTrigger B) =>
         GameplayTriggerFactory.AnyTrigger(A, B);
 }
