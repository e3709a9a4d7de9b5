/*
 * Drives the settlement screen: it animates one or two level progress bars from the before and
 * after values held on GameLayerController, plays the level-up sound and particles, and shows
 * short-lived emoji bubbles for the local player and the opponent. ProgressBarAdd copies those
 * values into the percent fields and starts ProgressBarAddCoroutine, which reads them frame by
 * frame. Player two's bar, text and particle are skipped whenever GameInfo's game type is
 * DailyChallenge. Each emoji bubble is reset to emojiPositionY, captured in Start, when it opens
 * and again after its timed close hides it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SettlemenProgressBarController : MonoBehaviour
{
    public Image playerOneProgressBarImage;
    public Image playerTwoProgressBarImage;
    public Text playerOneText;
    public Text playerTwoText;
    public GameObject playerOneParticle;
    public GameObject playerTwoParticle;

    /// <summary>
    /// Start and end fill for player one's bar, set by ProgressBarAdd and read by the coroutine. A
    /// target of 1 marks a level-up.
    /// </summary>
    private float playerOneTargetPercent = 0;
    private float playerOneCurPercent = 0;

    private float playerTwoTargetPercent = 0;
    private float playerTwoCurPercent = 0;

    private bool isPlayerOneLevelUp = false;
    private bool isPlayerTwoLevelUp = false;

    [HideInInspector]
    public float emojiPositionY = 0;
    public GameObject emojiPopUpGo = null;
    /// <summary>
    /// Mirrors emojiPopUpGo's active state. The code toggles from this flag, not from the
    /// GameObject, so both must change together.
    /// </summary>
    private bool isEmojiPopUpActive = false;
    public Sprite[] emojiSpriteArr;

    public Image myEmojiImage;
    public GameObject myEmojiDialogGo;
    public Animator myEmojiDialogAnimator;

    public Image opponentEmojiImage;
    public GameObject opponentEmojiDialogGo;
    public Animator opponentEmojiDialogAnimator;

    void Start()
    {
        if (GameInfo._instance.gameType != GameType.DailyChallenge)
            emojiPositionY = myEmojiDialogGo.transform.localPosition.y;
    }

    public void ProgressBarAdd()
    {
        // Clearing the flag before the animation starts means a second call does nothing until
        // GameLayerController sets the flag again.
        if (!GameLayerController._instance.isProgessAdd)
            return;
        AudioManager._instance.playSound(AudioAction.ProgressBarAdd);
        GameLayerController._instance.isProgessAdd = false;
        // On a level-up the bar fills from the old percent to full rather than to the after
        // percent, and the coroutine then empties it and shows the new level. Example: before 0.6
        // at level 3 and after level 4 animates 0.6 to 1.0.
        if (GameLayerController._instance.playerOneLevelBef < GameLayerController._instance.playerOneLevelAft)
        {
            isPlayerOneLevelUp = true;
            playerOneCurPercent = GameLayerController._instance.playerOneProgressBarPercentBef;          
            playerOneTargetPercent = 1f;
        }
        else
        {
            playerOneCurPercent = GameLayerController._instance.playerOneProgressBarPercentBef;
            playerOneTargetPercent = GameLayerController._instance.playerOneProgressBarPercentAft;
        }
        if (GameInfo._instance.gameType != GameType.DailyChallenge)
        {
            if (GameLayerController._instance.playerTwoLevelBef < GameLayerController._instance.playerTwoLevelAft)
            {
                isPlayerTwoLevelUp = true;
                playerTwoCurPercent = GameLayerController._instance.playerTwoProgressBarPercentBef;
                playerTwoTargetPercent = 1f;
            }
            else
            {
                playerTwoCurPercent = GameLayerController._instance.playerTwoProgressBarPercentBef;
                playerTwoTargetPercent = GameLayerController._instance.playerTwoProgressBarPercentAft;
            }
        }
        StartCoroutine("ProgressBarAddCoroutine");
    }

    IEnumerator ProgressBarAddCoroutine()
    {
        // One step per frame, so the fill takes 120 frames, about two seconds at 60 fps. Example:
        // 0.2 to 0.5 gives a step of 0.0025.
        int times = 120;
        float playerOneProgressBarStep = 0;
        float playerTwoProgressBarStep = 0;
        playerOneProgressBarStep = (playerOneTargetPercent - playerOneCurPercent) / times;
        playerOneProgressBarImage.fillAmount = playerOneCurPercent;
        if (GameInfo._instance.gameType != GameType.DailyChallenge)
        {
            playerTwoProgressBarStep = (playerTwoTargetPercent - playerTwoCurPercent) / times;
            playerTwoProgressBarImage.fillAmount = playerTwoCurPercent;
        }
        for (int i = 0; i < times; i++)
        {
            playerOneProgressBarImage.fillAmount += playerOneProgressBarStep;
            if (GameInfo._instance.gameType != GameType.DailyChallenge)
                playerTwoProgressBarImage.fillAmount += playerTwoProgressBarStep;
            yield return null;
        }
        AudioManager._instance.CloseMusic();
        // Tests the target rather than the level-up flag, so an after percent of exactly 1 also
        // resets the bar. Each level-up waits 0.1 s, so player two's effect comes after player
        // one's.
        if (playerOneTargetPercent >= 1)
        {
            yield return new WaitForSeconds(0.1f);
            AudioManager._instance.playSound(AudioAction.LevelUp);
            playerOneProgressBarImage.fillAmount = 0f;
            playerOneParticle.SetActive(true);
            playerOneText.text = GameLayerController._instance.playerOneLevelAft + "";
        }
        if (GameInfo._instance.gameType != GameType.DailyChallenge && playerTwoTargetPercent >= 1)
        {
            yield return new WaitForSeconds(0.1f);
            AudioManager._instance.playSound(AudioAction.LevelUp);
            playerTwoProgressBarImage.fillAmount = 0f;
            playerTwoParticle.SetActive(true);
            playerTwoText.text = GameLayerController._instance.playerTwoLevelAft + "";
        }
    }

    /// <summary>
    /// Turns off the particles the coroutine switched on. Player two's particle is left alone in
    /// daily challenge, as elsewhere in this class.
    /// </summary>
    public void CloseParticle()
    {
        playerOneParticle.SetActive(false);
        if (GameInfo._instance.gameType != GameType.DailyChallenge)
            playerTwoParticle.SetActive(false);
    }

    public void CloseAnimator()
    {
        transform.GetComponent<Animator>().enabled = false;
    }

    /// <summary>
    /// Toggles the picker and logs an Emojibtn_over event on every call, whether opening or
    /// closing. The Adjust event is skipped when PluginUtils returns an empty key.
    /// </summary>
    public void OnEmojiButtonClickListener()
    {
        emojiPopUpGo.SetActive(!isEmojiPopUpActive);
        isEmojiPopUpActive = !isEmojiPopUpActive;
        string adjustEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Emojibtn_over);
        if (adjustEventKey != string.Empty)
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, adjustEventKey);
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Emojibtn_over");
    }

    public void OnBgClickListener()
    {
        if (isEmojiPopUpActive)
        {
            emojiPopUpGo.SetActive(false);
            isEmojiPopUpActive = false;
        }
    }

    /// <summary>
    /// index must lie within emojiSpriteArr or the lookup throws. Hiding the bubble and resetting
    /// its y first lets a bubble that is already showing start over. The final call to
    /// OnEmojiButtonClickListener toggles the picker, closing it if it is open, and logs another
    /// event.
    /// </summary>
    public void OpenMyEmojiDialog(int index)
    {
        myEmojiImage.sprite = emojiSpriteArr[index];

        myEmojiDialogGo.SetActive(false);
        myEmojiDialogGo.transform.localPosition = new Vector3(myEmojiDialogGo.transform.localPosition.x, emojiPositionY);
        myEmojiDialogAnimator.SetTrigger("in");
        myEmojiDialogGo.SetActive(true);

        StartCoroutine("CloseMyEmojiDialog");
        OnEmojiButtonClickListener();
    }

    /// <summary>
    /// StopCoroutine with a name stops only coroutines started by that same name, which is how
    /// CloseMyEmojiDialog is started.
    /// </summary>
    public void StopCloseMyEmojiDialogCoroutine()
    {
        StopCoroutine("CloseMyEmojiDialog");
    }

    /// <summary>
    /// Keeps the bubble up for 1 s, triggers out, then waits 0.5 s before hiding it and restoring
    /// its y, 1.5 s in all.
    /// </summary>
    IEnumerator CloseMyEmojiDialog()
    {
        yield return new WaitForSeconds(1.0f);
        myEmojiDialogAnimator.SetTrigger("out");
        yield return new WaitForSeconds(0.5f);
        myEmojiDialogGo.SetActive(false);
        myEmojiDialogGo.transform.localPosition = new Vector3(myEmojiDialogGo.transform.localPosition.x, emojiPositionY);
    }

    /// <summary>
    /// Same flow as OpenMyEmojiDialog, but it neither touches the picker nor sends analytics.
    /// </summary>
    public void OpenOpponentEmojiDialog(int index)
    {
        opponentEmojiImage.sprite = emojiSpriteArr[index];

        opponentEmojiDialogGo.SetActive(false);
        opponentEmojiDialogGo.transform.localPosition = new Vector3(opponentEmojiDialogGo.transform.localPosition.x, emojiPositionY);
        opponentEmojiDialogAnimator.SetTrigger("in");
        opponentEmojiDialogGo.SetActive(true);

        StartCoroutine("CloseOpponentEmojiDialog");
    }

    public void StopCloseOpponentEmojiDialogCoroutine()
    {
        StopCoroutine("CloseOpponentEmojiDialog");
    }

    IEnumerator CloseOpponentEmojiDialog()
    {
        yield return new WaitForSeconds(1.0f);
        opponentEmojiDialogAnimator.SetTrigger("out");
        yield return new WaitForSeconds(0.5f);
        opponentEmojiDialogGo.SetActive(false);
        opponentEmojiDialogGo.transform.localPosition = new Vector3(opponentEmojiDialogGo.transform.localPosition.x, emojiPositionY);
    }

    public void SendEmojiByAI()
    {

    }
}
