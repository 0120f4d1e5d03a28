/*
 * List row for a booster: on Awake it finds its img, bg and DescText children, and OnBuy and OnAdd
 * send its ID to the scene object named Play via SendMessage.
 */
using UnityEngine;

public class ScrollItemBooster : MonoBehaviour {
    public Transform Play;

    public SpriteRenderer ImgRenderer;
    public SpriteRenderer bg;
    public TextMesh DescText;

    /// <summary>
    /// Set to the row index by ScrollController2; stays -1 if the row was never laid out.
    /// </summary>
    public int ID = -1;

    public void Awake()
    {
        ImgRenderer = transform.Find("img").GetComponent<SpriteRenderer>();
        bg = transform.Find("bg").GetComponent<SpriteRenderer>();
        DescText = transform.Find("DescText").GetComponent<TextMesh>();
        Play = GameObject.Find("Play").transform;
    }

    public void OnBuy()
    {
        Play.SendMessage("OnBuyItem", ID);
    }

    public void OnAdd()
    {
        Play.SendMessage("OnAddItem", ID);
    }
}
