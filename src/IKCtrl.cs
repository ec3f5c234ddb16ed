/*
 * Applies Animator IK to the hands. While ikActive is on, both hand goals get weight valorIK and
 * the right hand follows the scene object "posManoDer"; when it is off, both weights drop to 0 and
 * animation alone poses the hands. Unity calls OnAnimatorIK only on layers with the IK pass
 * enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IKCtrl : MonoBehaviour
{
    protected Animator animator;
    Transform rightHandObj;
    Transform leftHandObj;
    Transform rightFootObj;
    Transform leftFootObj;

    public bool ikActive = true;

    [SerializeField]
    float valorIK = 1f;

    void Start()
    {
        animator = GetComponent<Animator>();
        // The scene must contain an object named posManoDer when Start runs; otherwise reading
        // .transform throws.
        rightHandObj = GameObject.Find("posManoDer").transform;
    }

    void OnAnimatorIK()
    {
        if (animator)
        {
            if (ikActive)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, valorIK);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, valorIK);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, valorIK);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, valorIK);
                // Weights are set even without a target. The left hand gets a target only if
                // leftHandObj has been assigned.
                if (rightHandObj != null)
                {
                    animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
                }

                if (leftHandObj != null)
                {
                    animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandObj.position);
                    animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHandObj.rotation);
                }

            }
            else
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0f);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0f);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0f);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0f);
            }
        }
    }
}
