using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A letter block of the wheel. Pressing it, or swiping onto it, adds its letter to the word.
/// </summary>
public class BlockController : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler
{
    public bool isSelected = false;     // already part of the current swipe

    public char letter;     // the block's letter, upper case as in GameInfo.letterStr

    public void OnPointerDown(PointerEventData eventData)
    {
        TouchBlock();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Entering only counts while the pointer is held, so a swipe chains blocks and a hover
        // does not.
        if (Input.GetMouseButton(0))
        {
            TouchBlock();
        }
    }

    #region Touch block
    /// <summary>
    /// Hands the block to the game layer once per swipe. It is marked first, because the layer
    /// clears the mark again when it refuses the touch.
    /// </summary>
    private void TouchBlock()
    {
        if (GameLayerController._instance.isBlocksCanTouch && !isSelected)
        {
            isSelected = true;
            GameLayerController._instance.BlockTouchHandler(transform, letter);
        }
    }
    #endregion
}
