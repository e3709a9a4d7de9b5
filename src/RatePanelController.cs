/*
 * Runs the rating prompt panel. Each button is guarded by its own flag, so repeat clicks before
 * the panel hides do nothing. Later counts dismissals per game mode in PlayerPrefs, while Rate and
 * Never record a permanent opt-out. Every path ends in Close, which animates out, unregisters the
 * panel and resets the flags for reuse.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RatePanelController : PanelController
{
	public override void OnCloseButtonClickListener()
	{
		// Dismissing with the close button is counted exactly like choosing Later.
		this.OnLaterButtonClickListener();
	}

	public override IEnumerator Close()
	{
		base.transform.GetComponent<Animator>().SetTrigger("out");
		// The wait gives the "out" animation time to play before the object is deactivated; it
		// must be kept in step with that clip's length.
		yield return new WaitForSeconds(0.7f);
		GameController._instance.panelControllerList.Remove(this);
		this.rateHadClickCloseButton = false;
		// Clearing the flags lets the same panel respond to clicks again the next time it is
		// activated.
		this.hadClickLaterButton = false;
		this.hadClickRateButton = false;
		this.hadClickNeverButton = false;
		base.gameObject.SetActive(false);
		yield break;
	}

	public void OnLaterButtonClickListener()
	{
		if (this.hadClickLaterButton)
		{
			return;
		}
		this.hadClickLaterButton = true;
		if (GameInfo._instance.gameType == GameType.BattleType)
		{
			// GetInt returns 0 for a missing key, so the first Later click in a mode stores 1.
			int laterRateNum = PlayerPrefs.GetInt("battleLaterRateNum");
			laterRateNum++;
			PlayerPrefs.SetInt("battleLaterRateNum", laterRateNum);
		}
		else
		{
			int laterRateNum = PlayerPrefs.GetInt("dailyLaterRateNum");
			laterRateNum++;
			PlayerPrefs.SetInt("dailyLaterRateNum", laterRateNum);
		}
		// The coroutine is started by name, so renaming Close would stop the panel from closing
		// without any compile error.
		base.StartCoroutine("Close");
	}

	public void OnRateButtonClickListener()
	{
		if (this.hadClickRateButton)
		{
			return;
		}
		this.hadClickRateButton = true;
		GameController._instance.OnRateButtonClickListener();
		PlayerPrefs.SetInt("neverRateState", 1);
		GameInfo._instance.isNeverRate = true;
		base.StartCoroutine("Close");
	}

	public void OnNeverBtnClickListener()
	{
		if (this.hadClickNeverButton)
		{
			return;
		}
		this.hadClickNeverButton = true;
		PlayerPrefs.SetInt("neverRateState", 1);
		GameInfo._instance.isNeverRate = true;
		base.StartCoroutine("Close");
	}

	private bool rateHadClickCloseButton;

	private bool hadClickLaterButton;

	private bool hadClickRateButton;

	private bool hadClickNeverButton;
}
