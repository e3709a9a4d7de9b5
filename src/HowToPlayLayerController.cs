/*
 * Shows a three-page how-to-play carousel on a horizontal ScrollRect. A drag records its start
 * position. At its end it picks the next page, the previous one or the same one, and Update then
 * eases the content toward that page's normalized position. Back and forward buttons jump
 * directly. IndexHandler keeps the page dots in line with pageIndex. Closing plays an "out"
 * animation, then removes the panel from GameController's list and hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HowToPlayLayerController : PanelController, IBeginDragHandler, IEndDragHandler
{
    public GameObject howToPlayGo;
    public ScrollRect scrollRect;//滚动视图组件
    /// <summary>
    /// The forward button uses this count, while pageArray and pageOffset hard-code three pages.
    /// Changing the page count means changing all three.
    /// </summary>
    private static int pageNum = 3;//翻页数量
    private float smoothing = 6;//缓动速度

    private float beginHorizontalNormalizedPosition; //开始拖动时Content的normalize位置
    private float endHorizontalNormalizedPosition;//结束拖动时Content的normalize位置
    /// <summary>
    /// The gap between neighbouring page positions: 0.5 for three pages.
    /// </summary>
    private float pageOffset = (1f / (3 - 1));//页面偏移量

    public Image[] imageArray; //页面标志数组

    public Sprite buttonOn; //页面标志按钮开启
    public Sprite buttonOff;//页面标志按钮关闭

    private float targetHorizontalPosition;//目标位置
    private int pageIndex;//当前页面
    /// <summary>
    /// Normalized scroll positions of pages 0, 1 and 2.
    /// </summary>
    private float[] pageArray = new float[] { 0, 1f / (3 - 1), 1 };//页面数组
    private bool isHasDrag;//是否开始页面缓动   
    private bool isDraging;//是否正在拖动
    private bool howHadClickCloseButton;
	public Animator animator;
    // Use this for initialization
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        // Easing runs only after a drag has ended. Each frame covers deltaTime*6 of the remaining
        // distance, which never reaches zero on its own, so it snaps once within 0.0005.
        if (isHasDrag&& !isDraging)
        {
           scrollRect.horizontalNormalizedPosition= Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetHorizontalPosition,Time.deltaTime*smoothing);
            if (Mathf.Abs(targetHorizontalPosition-scrollRect.horizontalNormalizedPosition)<0.0005f)
            {
                scrollRect.horizontalNormalizedPosition = targetHorizontalPosition;
                isHasDrag = false;
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isHasDrag = true;
        isDraging = true;
        beginHorizontalNormalizedPosition = scrollRect.horizontalNormalizedPosition;//记录分度值
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDraging = false;
        endHorizontalNormalizedPosition = scrollRect.horizontalNormalizedPosition;

        float offset = endHorizontalNormalizedPosition - beginHorizontalNormalizedPosition;

        // A drag of at least 0.1 (a fifth of a page) turns the page. For example, on page 1 a move
        // from 0.5 to 0.62 gives 0.12, so pageIndex becomes 2 and the target becomes 1.
        if (offset >= pageOffset * 0.2)//向右移动
        {
            // At the last page a forward drag leaves the target as it was.
            if (pageIndex + 1 < pageArray.Length)
            {
                targetHorizontalPosition = pageArray[pageIndex + 1];
                pageIndex++;
            }
        }
        else if (offset <= -pageOffset* 0.2)//向左移动
        {
            if (pageIndex - 1 >= 0)
            {
                targetHorizontalPosition = pageArray[pageIndex - 1];
                pageIndex--;
            }
        }
        else
        {
            // Short drags ease back to the current page.
            targetHorizontalPosition = pageArray[pageIndex];
        }
        IndexHandler();//页面指示器变化
    }

    private void IndexHandler()
    {
        for (int i = 0; i < imageArray.Length; i++)
        {
            if (i == pageIndex)
            {
                // Sprites are assigned only when they differ.
                if (imageArray[i].sprite != buttonOn)
                {
                    imageArray[i].sprite = buttonOn;
                }
            }
            else
            {
                if (imageArray[i].sprite != buttonOff)
                {
                    imageArray[i].sprite = buttonOff;
                }
            }
        }
    }
    /// <summary>
    /// 向前翻页
    /// </summary>
    public void OnBackButtonClick()
    {
			AudioManager._instance.playSound(AudioAction.NormalButton);
        if (pageIndex > 0)
        {
            pageIndex--;
            IndexHandler();
            // The jump ends any snap still easing toward a dragged-to page, and a later drag that
            // cannot turn the page snaps back to this one.
            isHasDrag = false;
            targetHorizontalPosition = pageArray[pageIndex];
            scrollRect.horizontalNormalizedPosition = pageArray[pageIndex];
        }
    }

    /// <summary>
    /// 向后翻页
    /// </summary>
    public void OnForwardButtonClick()
    {
			
			AudioManager._instance.playSound(AudioAction.NormalButton);
        if (pageIndex < pageNum - 1)
        {
            pageIndex++;
            IndexHandler();
            isHasDrag = false;
            targetHorizontalPosition = pageArray[pageIndex];
            scrollRect.horizontalNormalizedPosition = pageArray[pageIndex];
        }
    }

    public override void OnCloseButtonClickListener()
    {
        // Blocks a second close while the out animation is still running.
        if (howHadClickCloseButton)
        {
            return;
        }
        howHadClickCloseButton = true;
        AudioManager._instance.playSound(AudioAction.NormalButton);
        StartCoroutine(Close());
    }

    public override IEnumerator Close()
    {
        animator.SetTrigger("out");
        yield return new WaitForSeconds(0.5f);
        // The flag is reset after the panel is removed, so it can be closed again when it is
        // reopened.
        GameController._instance.panelControllerList.Remove(this);
        howHadClickCloseButton = false;
        howToPlayGo.SetActive(false);
    }

}
