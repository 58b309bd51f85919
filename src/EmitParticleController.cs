/*
 * Emits one particle from the assigned system at the given position; every other setting comes
 * from the system.
 */
using UnityEngine;



public class EmitParticleController : MonoBehaviour

{

   [SerializeField] private ParticleSystem ps;

   

   public void emit(Vector3 position)

   {

      var emitParams = new ParticleSystem.EmitParams();

      emitParams.position = position;

      ps.Emit(emitParams, 1);

   }

}
