using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The letter wheel: one block per letter of the board, each on its own slot round a circle.
/// </summary>
public class ControlContainerController : MonoBehaviour
{
    public static ControlContainerController _instance;

    public GameObject blockSlotPrefab;  // an empty slot that holds a block's place on the circle
    public GameObject blockPrefab;  // a letter block: Image, Animator, BlockController, child Text
    public Sprite[] letterSpriteArr;    // the letters A to Z
    public float radius = 220f;     // radius of the circle the slots sit on

    [HideInInspector]
    public GameObject[] blockGoArr = new GameObject[0];    // the blocks, in the order of letterStr

    private void Awake()
    {
        _instance = this;
    }

    #region Block init
    /// <summary>
    /// Puts one block per letter of GameInfo.letterStr on the circle, in that order.
    /// </summary>
    public void BlockInit()
    {
        string letterStr = GameInfo._instance.letterStr;
        blockGoArr = new GameObject[letterStr.Length];
        for (int i = 0; i < letterStr.Length; i++)
        {
            // The first letter sits at the top and the others follow clockwise. The slot holds
            // the position, so the block's own animations never move it off the circle.
            float angle = Mathf.PI / 2 - 2 * Mathf.PI * i / letterStr.Length;
            GameObject slotGo = Instantiate(blockSlotPrefab, transform);
            slotGo.transform.localPosition = new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), 0);
            slotGo.SetActive(true);

            GameObject blockGo = Instantiate(blockPrefab, slotGo.transform);
            blockGo.transform.localPosition = Vector3.zero;
            // Letters map to sprites by their offset from 'A', as in the selected word popup.
            blockGo.GetComponent<Image>().sprite = letterSpriteArr[(letterStr[i] - 'A') % 26];
            blockGo.GetComponentInChildren<Text>().text = letterStr[i].ToString();
            BlockController blockController = blockGo.GetComponent<BlockController>();
            blockController.letter = letterStr[i];
            blockController.isSelected = false;
            blockGo.SetActive(true);
            blockGoArr[i] = blockGo;
        }
    }
    #endregion

    #region Hide blocks
    /// <summary>
    /// Removes the blocks with their slots, so the next BlockInit starts from an empty wheel.
    /// </summary>
    public void HideBlocks()
    {
        for (int i = 0; i < blockGoArr.Length; i++)
        {
            Destroy(blockGoArr[i].transform.parent.gameObject);
        }
        blockGoArr = new GameObject[0];
    }
    #endregion
}
