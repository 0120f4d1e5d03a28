/*
 * Same drag-scroll list as ScrollController, built from ScrollItemBooster rows and kept at
 * horizontal offset MarginLeft. Refresh rebuilds one row per entry of currentItem. Each row gets a
 * background from sp according to its position, the item's mini sprite, and its bag count as text.
 * The container is then placed at (MarginLeft, MarginTop) and the child BoxColliders are cached.
 * InputManager drives ScrollStart, MoveScroll and ScrollFinish during a drag. After release,
 * Update springs the container back toward x = MarginLeft and y within [MarginTop, lower bound],
 * or lets the recorded velocity decay. RefreshItem rewrites only the count texts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollController2 : IGame
{
    /// <summary>
    /// Row backgrounds: index 0 for the first row, 3 for the last, 2 for even middle rows and 1 for
    /// odd ones, so at least four sprites are needed.
    /// </summary>
    public Sprite[] sp;

    public Item[] currentItem;
    public Transform ScrollContainer;
    public ScrollItemBooster ScrollItemPrefab;

    public float ElementsOffsetY = 1.6f;

    public int AlwaysOnScreen = 6;

    public float MarginTop;
    /// <summary>
    /// x of the container after Refresh and the x target of both spring-back cases in Update.
    /// </summary>
    public float MarginLeft;
    public float MarginBottom;

    private bool isScroll;
    private bool isScrollFinish;

    List<ScrollItemBooster> items = new List<ScrollItemBooster>();

    Vector3 scrollHelperVector;
    Vector3 tempScrollHelperVector;

    private BoxCollider[] cols;

    void Awake()
    {
        isScrollFinish = false;
    }

    public void Refresh()
    {
        tempScrollHelperVector = Vector3.zero;
        scrollHelperVector = Vector3.zero;
        ScrollContainer.localPosition = Vector3.zero;
        ScrollInit();
        ScrollElementsInit();
        // Unlike ScrollController, x is set to MarginLeft here rather than kept from the zeroed
        // position.
        ScrollContainer.localPosition = new Vector3(MarginLeft, MarginTop, ScrollContainer.localPosition.z) ;
        cols = this.transform.GetComponentsInChildren<BoxCollider>();
    }

    public void RefreshItem()
    {
        
        for (int i = 0; i < items.Count; i++)
        {
            ScrollItemBooster item = items[i];
            if (i < currentItem.Length)
            {
                Item scrollItem = currentItem[i];
                // Only the bag count is refreshed; sprites and backgrounds stay as Refresh set
                // them.
                item.DescText.text = scrollItem.inBag.ToString();
            }
        }
    }

    void ScrollInit()
    {
        foreach (ScrollItemBooster item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
        for (int i = 0; i < currentItem.Length; i++)
        {
            ScrollItemBooster item = Instantiate(ScrollItemPrefab) as ScrollItemBooster;
            items.Add(item);
        }
    }

    void ScrollElementsInit()
    {
        for (int i = 0; i < items.Count; i++)
        {
            ScrollItemBooster item = items[i];
            if (i < currentItem.Length)
            {
                Item scrollItem = currentItem[i];
                item.transform.localPosition = new Vector3(ScrollContainer.localPosition.x, 1.25f - i * ElementsOffsetY, 0f);
                item.ID = i;
                // Example with 5 items: rows 0 to 4 get sp[0], sp[1], sp[2], sp[1], sp[3]; with a
                // single item, the i == 0 case wins and gives sp[0].
                if (i == 0)
                {
                    item.bg.sprite = sp[0];
                }
                else if (i == currentItem.Length - 1)
                {
                    item.bg.sprite = sp[3];
                }
                else if (i % 2 == 0)
                {
                    item.bg.sprite = sp[2];
                }
                else
                {
                    item.bg.sprite = sp[1];
                }

                item.transform.parent = ScrollContainer;
                item.ImgRenderer.sprite = scrollItem.game_mini_sprite;
                item.DescText.text = scrollItem.inBag.ToString();
            }
        }
    }

    // Update is called once per frame
    void Update () {
        if (!isScroll && isScrollFinish)
        {
            // Same bound as ScrollController: ElementsOffsetY times the rows beyond
            // AlwaysOnScreen, plus MarginBottom.
            float lowerValue = ElementsOffsetY * (currentItem.Length - AlwaysOnScreen) + MarginBottom;
            if (ScrollContainer.localPosition.y < MarginTop)
            {
                // The target keeps x at MarginLeft, so a drift in x is also pulled back.
                ScrollContainer.localPosition = Vector3.SmoothDamp(ScrollContainer.localPosition, new Vector3(MarginLeft, MarginTop, 0f), ref scrollHelperVector, 0.15f);
            }
            else if (ScrollContainer.localPosition.y > lowerValue)
            {
                ScrollContainer.localPosition = Vector3.SmoothDamp(ScrollContainer.localPosition, new Vector3(MarginLeft, lowerValue, 0), ref scrollHelperVector, 0.15f);
            }
            else
            {
                // In bounds, velocity decays over about 0.25 s and the container coasts by it each
                // frame.
                scrollHelperVector = Vector3.SmoothDamp(scrollHelperVector, Vector3.zero, ref tempScrollHelperVector, 0.25f);
                ScrollContainer.localPosition += scrollHelperVector * Time.deltaTime;
                if (ScrollContainer.localPosition.y == 0f || ScrollContainer.localPosition.y == lowerValue)
                {
                    isScrollFinish = false;
                }
            }
        }
    }

    public void RefreshCols(bool state)
    {
        if (cols != null)
        {
            foreach (BoxCollider item in cols)
            {
                if (item != null)
                {
                    item.enabled = state;
                }
            }
        }
    }

    public void ScrollStart()
    {
        // Seeds the decay velocity with (-MarginLeft, 0, 0) instead of zero, the value SmoothDamp
        // starts from after release.
        tempScrollHelperVector = Vector3.zero + Vector3.left * MarginLeft;
        isScroll = true;
    }

    public void MoveScroll(Vector3 delta)
    {
        ScrollContainer.localPosition += delta;
        if (Mathf.Abs(delta.y) >= 0.1f)
        {
            RefreshCols(false);
        }
        // Velocity estimate in units per second from this frame's delta, read by Update once the
        // finger lifts.
        scrollHelperVector = delta / Time.deltaTime;
    }

    public void ScrollFinish()
    {
        isScroll = false;
        isScrollFinish = true;
        tempScrollHelperVector = Vector3.zero + Vector3.left * MarginLeft;
        RefreshCols(true);
    }
}
