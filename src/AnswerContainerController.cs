using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The board: one row of hidden letter blocks per answer word, revealed in the colour of the
/// player who found the word.
/// </summary>
public class AnswerContainerController : MonoBehaviour
{
    public static AnswerContainerController _instance;

    public GameObject answerBlockPrefab;    // one cell: Image, Animator, child Text
    public Sprite[] answerBlockSpriteArr;   // [0]: hidden, [1]: found by me, [2]: found by the opponent

    [HideInInspector]
    public List<GameObject[]> answerBlockArrList = new List<GameObject[]>();    // the rows still hidden

    private Dictionary<string, GameObject[]> answerBlockArrDic = new Dictionary<string, GameObject[]>();    // every row, by its word

    private RectTransform answerContainerRTf;

    private void Awake()
    {
        _instance = this;
        answerContainerRTf = GetComponent<RectTransform>();
    }

    #region Answer container size
    /// <summary>
    /// The board takes the layer's full width and the given share of its height.
    /// </summary>
    public void AnswerContainerInitSize(float ratio, RectTransform rectTf)
    {
        answerContainerRTf.sizeDelta = new Vector2(rectTf.rect.width, rectTf.rect.height * ratio);
    }
    #endregion

    #region Answer container init
    /// <summary>
    /// Builds one row of hidden cells per word of GameInfo.answerShowStrArr, top to bottom.
    /// </summary>
    public void AnswerContainerInit()
    {
        string[] answerShowStrArr = GameInfo._instance.answerShowStrArr;
        float cellSize = answerBlockPrefab.GetComponent<RectTransform>().rect.width;
        // Cells shrink when the rows would not fit in the board's height. The scale shrinks the
        // letters with them.
        float step = Mathf.Min(cellSize, answerContainerRTf.rect.height / answerShowStrArr.Length);
        float scale = step / cellSize;
        for (int i = 0; i < answerShowStrArr.Length; i++)
        {
            string word = answerShowStrArr[i];
            GameObject[] answerBlockArr = new GameObject[word.Length];
            float y = step * ((answerShowStrArr.Length - 1) / 2f - i);
            for (int j = 0; j < word.Length; j++)
            {
                GameObject cellGo = Instantiate(answerBlockPrefab, transform);
                cellGo.name = "AnswerBlock" + i + "_" + j;
                cellGo.transform.localPosition = new Vector3(step * (j - (word.Length - 1) / 2f), y, 0);
                cellGo.transform.localScale = new Vector3(scale, scale, 1);
                SetAnswerBlock(cellGo, string.Empty, answerBlockSpriteArr[0]);
                cellGo.SetActive(true);
                answerBlockArr[j] = cellGo;
            }
            answerBlockArrList.Add(answerBlockArr);
            answerBlockArrDic[word] = answerBlockArr;
        }
    }
    #endregion

    #region Get answer block show index
    /// <summary>
    /// The index of the word's hidden row in answerBlockArrList, or -1 when the word is not on the
    /// board or was already found.
    /// </summary>
    public int GetAnswerBlockArrListShowIndex(string word)
    {
        GameObject[] answerBlockArr;
        if (!answerBlockArrDic.TryGetValue(word, out answerBlockArr))
        {
            return -1;
        }
        return answerBlockArrList.IndexOf(answerBlockArr);
    }
    #endregion

    #region Show answer block
    /// <summary>
    /// Reveals the word's row in the colour of player who (0 me, 1 opponent).
    /// </summary>
    public void ShowAnswerBlock(string word, int who)
    {
        GameObject[] answerBlockArr = answerBlockArrDic[word];
        for (int i = 0; i < answerBlockArr.Length; i++)
        {
            SetAnswerBlock(answerBlockArr[i], word[i].ToString(), answerBlockSpriteArr[who + 1]);
        }
        answerBlockArrList.Remove(answerBlockArr);
    }

    private void SetAnswerBlock(GameObject cellGo, string letter, Sprite sprite)
    {
        cellGo.GetComponent<Image>().sprite = sprite;
        cellGo.GetComponentInChildren<Text>().text = letter;
    }
    #endregion

    #region Selected answer block shake
    /// <summary>
    /// Shakes the row of a word found before. A word of the puzzle that is not on the board has
    /// no row, so nothing shakes.
    /// </summary>
    public void SelectedAnswerBlockShake(string word)
    {
        GameObject[] answerBlockArr;
        if (answerBlockArrDic.TryGetValue(word, out answerBlockArr))
        {
            for (int i = 0; i < answerBlockArr.Length; i++)
            {
                answerBlockArr[i].GetComponent<Animator>().SetTrigger("Shake");
            }
        }
    }
    #endregion

    #region Clear normal answer container
    /// <summary>
    /// Removes every row. The rows are kept by this controller, so GameInfo may already hold the
    /// next board's words.
    /// </summary>
    public void ClearNormalAnswerContainer()
    {
        foreach (GameObject[] answerBlockArr in answerBlockArrDic.Values)
        {
            for (int i = 0; i < answerBlockArr.Length; i++)
            {
                Destroy(answerBlockArr[i]);
            }
        }
        answerBlockArrDic.Clear();
        answerBlockArrList.Clear();
    }
    #endregion
}
