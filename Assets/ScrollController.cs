/*
 * Builds a vertical list of ScrollItemWorld rows under ScrollContainer, one per entry of
 * currentItem, and moves it in response to drag calls. Refresh destroys the old rows, makes new
 * ones, and sets each row's image and price or bought sprite. It then places the container at
 * MarginTop and caches the child BoxColliders. During a drag, ScrollStart, MoveScroll and
 * ScrollFinish move the container directly and record its velocity. After release, Update either
 * springs the container back between MarginTop and the computed lower bound, or lets the recorded
 * velocity decay. Item colliders are switched off during larger moves and back on at ScrollFinish.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollController : IGame
{
    public Item[] currentItem;
    public Transform ScrollContainer;
    public ScrollItemWorld ScrollItemPrefab;

    public float ElementsOffsetY = 1.6f;

    /// <summary>
    /// Number of rows subtracted from the total when computing the lower scroll bound in Update.
    /// </summary>
    public int AlwaysOnScreen = 6;

    public float MarginTop;
    public float MarginBottom;

    private bool isScroll;
    private bool isScrollFinish;

    List<ScrollItemWorld> items = new List<ScrollItemWorld>();

    /// <summary>
    /// Container velocity in units per second: written by MoveScroll, and used in Update both as
    /// SmoothDamp's velocity and as the coasting speed.
    /// </summary>
    Vector3 scrollHelperVector;
    /// <summary>
    /// SmoothDamp velocity used while scrollHelperVector itself decays toward zero.
    /// </summary>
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
        // The container is zeroed before layout; ScrollElementsInit reads its x, and the MarginTop
        // offset is applied only after the rows are parented.
        ScrollContainer.localPosition = Vector3.zero;
        ScrollInit();
        ScrollElementsInit();
        ScrollContainer.localPosition = new Vector3(ScrollContainer.localPosition.x, MarginTop, ScrollContainer.localPosition.z) ;
        // Cached after the rebuild so that RefreshCols acts on the colliders present now.
        cols = this.transform.GetComponentsInChildren<BoxCollider>();
    }

    public void RefreshItem()
    {
        
        for (int i = 0; i < items.Count; i++)
        {
            ScrollItemWorld item = items[i];
            if (i < currentItem.Length)
            {
                Item scrollItem = currentItem[i];
                // Non-booster items with at least one in the bag show the bought sprite; boosters
                // always show their price.
                if((scrollItem.inBag >= 1) & (!scrollItem.isBooster))
                    item.PriceRenderer.sprite = ItemManager.boughtSprite;
                else
                    item.PriceRenderer.sprite = scrollItem.shopw_price;
            }
        }
    }

    void ScrollInit()
    {
        foreach (ScrollItemWorld item in items)
        {
            // Previous rows are destroyed before new ones are made, so repeated Refresh calls do
            // not stack duplicates.
            Destroy(item.gameObject);
        }
        items.Clear();
        for (int i = 0; i < currentItem.Length; i++)
        {
            ScrollItemWorld item = Instantiate(ScrollItemPrefab) as ScrollItemWorld;
            items.Add(item);
        }
    }

    void ScrollElementsInit()
    {
        for (int i = 0; i < items.Count; i++)
        {
            ScrollItemWorld item = items[i];
            if (i < currentItem.Length)
            {
                Item scrollItem = currentItem[i];
                // Rows are spaced downward: with ElementsOffsetY 1.6, row 0 sits at y 1.25 and row
                // 2 at 1.25 - 3.2 = -1.95.
                item.transform.localPosition = new Vector3(ScrollContainer.localPosition.x, 1.25f - i * ElementsOffsetY, 0f);
                item.ID = i;
                item.transform.parent = ScrollContainer;
                item.ImgRenderer.sprite = scrollItem.shop_image;
                if ((scrollItem.inBag >= 1) & (!scrollItem.isBooster))
                    item.PriceRenderer.sprite = ItemManager.boughtSprite;
                else
                    item.PriceRenderer.sprite = scrollItem.shopw_price;
            }
        }
    }

    // Update is called once per frame
    void Update () {
        // Runs only after a drag has ended, and only until the settle condition below clears
        // isScrollFinish.
        if (!isScroll && isScrollFinish)
        {
            // Example: 10 items, AlwaysOnScreen 6, offset 1.6 and MarginBottom 0 give a lower
            // bound of 6.4; fewer items than AlwaysOnScreen makes it negative.
            float lowerValue = ElementsOffsetY * (currentItem.Length - AlwaysOnScreen) + MarginBottom;
            if (ScrollContainer.localPosition.y < MarginTop)
            {
                // Vector3.up * MarginTop also pulls x and z back to 0.
                ScrollContainer.localPosition = Vector3.SmoothDamp(ScrollContainer.localPosition, Vector3.up * MarginTop, ref scrollHelperVector, 0.15f);
            }
            else if (ScrollContainer.localPosition.y > lowerValue)
            {
                ScrollContainer.localPosition = Vector3.SmoothDamp(ScrollContainer.localPosition, Vector3.up * lowerValue, ref scrollHelperVector, 0.15f);
            }
            else
            {
                // Within bounds, velocity eases to zero over roughly 0.25 s and is integrated into
                // the position, giving a coasting stop.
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
                // Destroyed colliders compare equal to null in Unity and are skipped.
                if (item != null)
                {
                    item.enabled = state;
                }
            }
        }
    }

    public void ScrollStart()
    {
        tempScrollHelperVector = Vector3.zero;
        isScroll = true;
    }

    public void MoveScroll(Vector3 delta)
    {
        ScrollContainer.localPosition += delta;
        // Example: a delta.y of 0.05 leaves colliders on; 0.1 or more turns them off until
        // ScrollFinish.
        if (Mathf.Abs(delta.y) >= 0.1f)
        {
            RefreshCols(false);
        }
        // Example: a delta of 0.2 over a 0.02 s frame records 10 units/s, which Update uses once
        // the finger lifts.
        scrollHelperVector = delta / Time.deltaTime;
    }

    public void ScrollFinish()
    {
        isScroll = false;
        isScrollFinish = true;
        tempScrollHelperVector = Vector3.zero;
        RefreshCols(true);
    }
}
