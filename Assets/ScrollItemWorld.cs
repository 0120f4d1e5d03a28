/*
 * Shop list row: on Awake it finds its img and price renderers and the scene object named Shop,
 * and OnClick forwards its ID to that object via SendMessage.
 */
using UnityEngine;

public class ScrollItemWorld : MonoBehaviour  {

    public int ID = -1;
    public SpriteRenderer ImgRenderer;
    public SpriteRenderer PriceRenderer;


    public Transform Shop;
    public void Awake()
    {
        ImgRenderer = transform.Find("img").GetComponent<SpriteRenderer>();
        PriceRenderer = transform.Find("price").GetComponent<SpriteRenderer>();
        Shop = GameObject.Find("Shop").transform;
    }

    public void OnClick()
    {
        Shop.SendMessage("OnClick", ID);
    }
}

/// <summary>
/// Serializable, so a label and world pair can be edited in the Inspector wherever it is used as a
/// field.
/// </summary>
[System.Serializable]
public class ScrollItemWorldParams
{
    public string LabelText;
    public Worlds World;
    
}
