/*
 * Drives the PVP matchmaking screen. MatchLayerInit shows the local player, plays the match sound
 * and starts RollCoroutine, which scrolls two player icons and two flags upward as an endless
 * carousel fed from shuffled sprite arrays. When an opponent is found, PlayerTwoInit fills in
 * player two, stops the roll, replaces the carousels with the final icon and flag, and briefly
 * shows a circle image. The remaining methods parse underscore-separated level strings into
 * GameInfo before switching to the game layer, or cancel matching on Back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MatchLayerController : MonoBehaviour {
	public static MatchLayerController _instance;

	public GameObject playerOneGo;
	public Image playerOneIconImage;
	public Text playerOneLevelText;
	public Text playerOneNameText;
	public Image playerOneNationFlagImage;

	public GameObject playerTwoGo;
	public Image playerTwoIconImage;
	public Text playerTwoLevelText;
	public Text playerTwoNameText;
	public Image playerTwoNationFlagImage;

	public GameObject playerIconGo;
	public GameObject nationalFlagGo;

	public GameObject matchPlayerIconContainerGo;
	public Transform matchPlayerIcon1Tf;
	public Image matchPlayerIcon1Image;
	public Transform matchPlayerIcon2Tf;
	public Image matchPlayerIcon2Image;

	public GameObject matchNationalFlagContainerGo;
	public Transform matchFlagIcon1Tf;
	public Image matchFlagIcon1Image;
	public Transform matchFlagIcon2Tf;
	public Image matchFlagIcon2Image;

	public Sprite[] playerMatchIconSprite;
	public Sprite[] flagMatchIconSprite;
	/// <summary>
	/// Index of the next sprite to show from each array; wrapping back to 0 triggers a reshuffle.
	/// </summary>
	private int playerMatchIconIndex = 0;
	private int flagMatchIconIndex = 0;

	public Transform playerTopReferencePointTf;
	public Transform playerBottomReferencePointTf;
	public Transform flagTopReferencePointTf;
	public Transform flagBottomReferencePointTf;

	private float matchPlayerIconSpeed;
	private float matchFlagSpeed;

	private Vector3 matchPlayerDir;
	private Vector3 matchFlagDir;

	private int ranNum;

    /// <summary>
    /// Divisor for the scroll speeds computed in Start.
    /// </summary>
    private float arriveTime = 60.0f;
    private bool isStartRoll = true;

	public Image playerOneLevelProgessBarImage;
	public Image playerTwoLevelProgessBarImage;

	public GameObject circleImageGo;

	void Awake() {
		_instance = this;
	}

	void Start () {
		// Speed is the distance from icon 1's start to the top reference divided by arriveTime:
		// 300 units / 60 gives 5 units per second. The direction is the unit vector toward that
		// point, and the flags get their own speed and direction the same way.
		float distance = Vector3.Distance (matchPlayerIcon1Tf.localPosition, playerTopReferencePointTf.localPosition);
		matchPlayerDir = playerTopReferencePointTf.localPosition - matchPlayerIcon1Tf.localPosition;
		matchPlayerDir = matchPlayerDir.normalized;
		matchPlayerIconSpeed = distance / arriveTime;

		distance = Vector3.Distance (matchFlagIcon1Tf.localPosition, flagTopReferencePointTf.localPosition);
		matchFlagDir = flagTopReferencePointTf.localPosition - matchFlagIcon1Tf.localPosition;
		matchFlagDir = matchFlagDir.normalized; 
		matchFlagSpeed = distance / arriveTime;

		// Shuffles both arrays in place before the first roll.
		MakeSpriteArrDisorderly (playerMatchIconSprite);
		MakeSpriteArrDisorderly (flagMatchIconSprite);
	}

	IEnumerator RollCoroutine() {

		while (isStartRoll) {

			//从下方传送到最上
			matchPlayerIcon1Tf.Translate (matchPlayerDir * matchPlayerIconSpeed * Time.deltaTime);
			matchPlayerIcon2Tf.Translate (matchPlayerDir * matchPlayerIconSpeed * Time.deltaTime);

			matchFlagIcon1Tf.Translate (matchFlagDir * matchFlagSpeed * Time.deltaTime);
			matchFlagIcon2Tf.Translate (matchFlagDir * matchFlagSpeed * Time.deltaTime);

			// When icon 1 passes the top, it wraps to the bottom reference with the next sprite
			// while icon 2 is reset to the origin, so the pair keeps cycling. The flags wrap at
			// the same moment, driven by the player icon's position.
			if (matchPlayerIcon1Tf.localPosition.y >= playerTopReferencePointTf.localPosition.y) {
				matchPlayerIcon1Tf.localPosition = playerBottomReferencePointTf.localPosition;
				matchPlayerIcon2Tf.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

				matchPlayerIcon1Image.sprite = playerMatchIconSprite [playerMatchIconIndex];

              matchFlagIcon1Tf.localPosition = flagBottomReferencePointTf.localPosition;
              matchFlagIcon2Tf.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
              matchFlagIcon1Image.sprite = flagMatchIconSprite[flagMatchIconIndex];

              // Both indices advance together. With 3 sprites, index 2 becomes 3, wraps to 0, and
              // the array is reshuffled.
              playerMatchIconIndex++;
              if (playerMatchIconIndex >= playerMatchIconSprite.Length)
              {
                playerMatchIconIndex = 0;
                MakeSpriteArrDisorderly(playerMatchIconSprite);
              }

              flagMatchIconIndex++;
              if (flagMatchIconIndex >= flagMatchIconSprite.Length)
              {
                flagMatchIconIndex = 0;
                MakeSpriteArrDisorderly(flagMatchIconSprite);
              }
            }

            // Same wrap for icon 2 reaching the top, with the roles of the two icons swapped.
            if (matchPlayerIcon2Tf.localPosition.y >= playerTopReferencePointTf.localPosition.y)
            {
				matchPlayerIcon2Tf.localPosition = playerBottomReferencePointTf.localPosition;
				matchPlayerIcon1Tf.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

				matchPlayerIcon2Image.sprite = playerMatchIconSprite [playerMatchIconIndex];

              matchFlagIcon2Tf.localPosition = flagBottomReferencePointTf.localPosition;
              matchFlagIcon1Tf.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
              matchFlagIcon2Image.sprite = flagMatchIconSprite[flagMatchIconIndex];

              playerMatchIconIndex++;
              if (playerMatchIconIndex >= playerMatchIconSprite.Length)
              {
                playerMatchIconIndex = 0;
                MakeSpriteArrDisorderly(playerMatchIconSprite);
              }

              flagMatchIconIndex++;
              if (flagMatchIconIndex >= flagMatchIconSprite.Length)
              {
                flagMatchIconIndex = 0;
                MakeSpriteArrDisorderly(flagMatchIconSprite);
              }
            }

			yield return null;
		}
	}

	/// <summary>
	/// Runs Length passes, each swapping a random element into slot 0; Random.Range's upper bound
	/// is exclusive for ints. An empty array is left unchanged. The shared field array itself is
	/// reordered.
	/// </summary>
	private void MakeSpriteArrDisorderly(Sprite[] spriteArr) {
		for (int i = 0; i < spriteArr.Length; i++) {
			ranNum = Random.Range(0,spriteArr.Length);
			Sprite temp = spriteArr [ranNum];
			spriteArr [ranNum] = spriteArr [0];
			spriteArr [0] = temp;
		}
	}

    public void MatchLayerInit() {

      //设置UI
      AudioManager._instance.playSound(AudioAction.Match);

		  playerIconGo.SetActive (false);
          nationalFlagGo.SetActive (false);

		  // Set before StartCoroutine so the roll loop does not exit on its first check.
		  isStartRoll = true;
		  matchPlayerIconContainerGo.SetActive (true);
		  matchNationalFlagContainerGo.SetActive (true);

		  // Player two's texts and progress bar stay blank until PlayerTwoInit fills them.
		  playerTwoLevelText.text = string.Empty;
		  playerTwoNameText.text = string.Empty;

		  PVPManager._instance.SetPVPUI (GameInfo._instance.gamePlayer, playerOneIconImage,
		  playerOneLevelText, playerOneNameText, playerOneNationFlagImage);

		  PVPManager._instance.SetPVPExpImage (GameInfo._instance.gamePlayer, playerOneLevelProgessBarImage);
		  playerTwoLevelProgessBarImage.fillAmount = 0.0f;

		  // Started by name so PlayerTwoInit can stop it with StopCoroutine(string).
		  StartCoroutine ("RollCoroutine");
	}

	public void PlayerTwoInit(List<GamePlayer> list) {

		AudioManager._instance.playSound (AudioAction.MatchSuccess);

		// In novice guidance, entry 0 is shown as player two. In a networked match, the host shows
		// entry 1 and the other side shows entry 0.
		if (GameInfo._instance.isNoviceGuidance) {
			PVPManager._instance.SetPVPUI (list [0], playerTwoIconImage,
				playerTwoLevelText, playerTwoNameText, playerTwoNationFlagImage);
			PVPManager._instance.SetPVPExpImage (list [0], playerTwoLevelProgessBarImage);
		} else {
			if (NetWorkManager.IsPlayerHost) {
				PVPManager._instance.SetPVPUI (list [1], playerTwoIconImage,
					playerTwoLevelText, playerTwoNameText, playerTwoNationFlagImage);
				PVPManager._instance.SetPVPExpImage (list [1], playerTwoLevelProgessBarImage);
			} else {
				PVPManager._instance.SetPVPUI (list [0], playerTwoIconImage,
					playerTwoLevelText, playerTwoNameText, playerTwoNationFlagImage);
				PVPManager._instance.SetPVPExpImage (list [0], playerTwoLevelProgessBarImage);
			}
		}

		playerIconGo.SetActive (true);
		nationalFlagGo.SetActive (true);

		// Clearing the loop flag as well as stopping the coroutine by name ends the roll either
		// way.
		isStartRoll = false;

		circleImageGo.SetActive (true);
		//延迟关闭图圈
		Invoke("CloseCircleImageGo",1.0f);

		StopCoroutine ("RollCoroutine");

		matchPlayerIconContainerGo.SetActive (false);
		matchNationalFlagContainerGo.SetActive (false);
	}

	private void CloseCircleImageGo() {
		circleImageGo.SetActive (false);
	}

    public void SetPVPAnswerStrArr(string battleAnswerStr) {
		// Splits on '_' and upper-cases each part, so "cat_dog" becomes CAT and DOG in
		// answerShowStrArr.
		string[] answerArrTemp = battleAnswerStr.Split ('_');
		string[] answerArr = new string[answerArrTemp.Length];
		for (int i = 0; i < answerArr.Length; i++) {
			answerArr [i] = answerArrTemp [i].ToUpper ();
		}
		GameInfo._instance.answerShowStrArr = answerArr;
    }

  public void InitBattleGameLayer(string battleLevelDataStr)
    {
        // The first '_' field is the letter set and the rest are answers: "abc_cab_bac" gives
        // letterStr ABC and answerStrArr CAB, BAC. A string without '_' yields an empty answer
        // array.
        string[] answerArrTemp = battleLevelDataStr.Split('_');
		GameInfo._instance.letterStr = answerArrTemp [0].ToUpper();

		string[] answerArr = new string[answerArrTemp.Length - 1];

		for (int i = 0; i < answerArr.Length; i++) {
			answerArr [i] = answerArrTemp [i + 1].ToUpper ();
		}

		GameInfo._instance.answerStrArr = answerArr;


		// GameInfo must be filled before this starts. The coroutine runs on this component, so it
		// stops if this object is deactivated.
		StartCoroutine(GameController._instance.TurnToGameLayer());
    }

  public void OnBackButtonClick()
    {
        // Stops the network match and leaves the game, then sets the flags that end PVPManager and
        // GameController matching, and only then hands off to the back-button handler.
        AudioManager._instance.playSound(AudioAction.NormalButton);
        NetWorkManager.Instance.EventStopMatchingGame();
        NetWorkManager.Instance.LeaveGame();

        PVPManager._instance.stopMatching = true;
        GameController._instance.stopAIMatching = true;
      GameController._instance.OnBackBtnClickListener();
    }
}
