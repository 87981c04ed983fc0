/*
 * Caches the Enemy while the state updates and calls HitEnd when the state exits.
 */
using UnityEngine;

public class EndHit : StateMachineBehaviour {

    Enemy en = null;
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (en == null)
        {
            en = animator.GetComponentInParent<Enemy>();
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        // Assumes at least one OnStateUpdate ran first to fill en.
        en.HitEnd();
        // Cleared so each entry looks the Enemy up again.
        en = null;
    }
}
