/*
 * Base behaviour for panels that close with an animation. The first close click plays a sound,
 * enables the Animator and starts Close, which fires the "out" trigger and waits the current
 * state's length. Close then removes the panel from GameController's list, where PanelInit added
 * it, runs the overridable hooks and hides it.
 */
using UnityEngine;
using System.Collections;


public class PanelController : MonoBehaviour
{
    //是否点击了关闭按钮
    protected bool hadClickCloseButton = false;
    public virtual void OnCloseButtonClickListener()
    {
        // The flag ignores further clicks until Close finishes and clears it.
        if (hadClickCloseButton) return;
        hadClickCloseButton = true;
        AudioManager._instance.playSound(AudioAction.NormalButton);
        Animator curAnimator =  this.transform.GetComponent<Animator>();
        curAnimator.enabled = true;
        StartCoroutine("Close");

    }
    public virtual IEnumerator Close()
    {
        Animator curAnimator = this.transform.GetComponent<Animator>();
        curAnimator.SetTrigger("out");
        float clipLength = curAnimator.GetCurrentAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(clipLength);
        GameController._instance.panelControllerList.Remove(this);
        ClearCache();
        ShowAD(); 
        hadClickCloseButton = false;
        this.gameObject.SetActive(false);
    }
    public virtual void ClearCache()
    {}

	public virtual void ShowAD()
	{
		
	}
    public virtual void PanelInit()
    {
        GameController._instance.panelControllerList.Add(this);
    }

}
