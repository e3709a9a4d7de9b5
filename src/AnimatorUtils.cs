/*
 * Looks up an animation clip by exact name in the Animator's controller and returns its length in
 * seconds. It returns 0 when the animator, name, controller or clip list is missing, or when no
 * clip matches.
 */
using UnityEngine;

public static class AnimatorUtils
{
    public static float GetClipLength(Animator animator, string clip) {
        if (null == animator || string.IsNullOrEmpty(clip) || null == animator.runtimeAnimatorController)
            return 0;
        var ac = animator.runtimeAnimatorController;
        var tAnims = ac.animationClips;
        if (tAnims == null || tAnims.Length <= 0)
            return 0;
        for (int i = 0, len = tAnims.Length; i < len; i++)
        {
            AnimationClip ac1 = ac.animationClips[i];
            if (null != ac1 && ac1.name == clip )
            {
                return ac1.length;
            }
        }
        return 0;
    }
}
