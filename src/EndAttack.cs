/*
 * On leaving this animator state, tells the Enemy on the animator's object or a parent that its
 * attack has ended.
 */
using UnityEngine;

public class EndAttack : StateMachineBehaviour {

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<Enemy>().AttackEnd();
    }
}
