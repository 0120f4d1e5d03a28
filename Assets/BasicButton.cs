/*
 * Drives a sprite button: pointer callbacks swap the SpriteRenderer between sprite and colour
 * pairs, and a completed click can play a sound, call the EventListener cached in Awake, and then
 * load sceneToLoad. Awake has to run before Start and Update because both use the cached renderer.
 * isActive gates every visual change and the click action.
 */
using UnityEngine;

public class BasicButton : IGame {

	public bool SpecialCollider;
	
	public GameObject soundPrefab;
	
	public Sprite normalSprite;
	public Color normalColor;
	
	public Sprite hoverSprite;
	public Color hoverColor;
	
	public Sprite pressedSprite;
	public Color pressedColor;

	private EventListener buttonListener;
	private SpriteRenderer spriteRenderer;

	public bool isActive = true;
	public string sceneToLoad = "none";

	public override void Awake()
	{
		base.Awake();
        spriteRenderer = base.gameObject.GetComponent<SpriteRenderer>();
		
		buttonListener = (EventListener)GetComponent(typeof(EventListener));
		
		// Adding a BoxCollider2D gives the button a box sized to its current sprite. This is
		// skipped when there is no sprite to size from, when a 3D BoxCollider is present, or when
		// SpecialCollider keeps the existing shape.
		if (spriteRenderer.sprite != null
			&& !GetComponent<BoxCollider>()
            && !SpecialCollider)
		{
			Destroy(gameObject.collider2D);
			gameObject.AddComponent<BoxCollider2D>();
		}
	}
	
	void Start()
	{
		spriteRenderer.sprite = normalSprite;
		spriteRenderer.color = normalColor;
	}

    void Update()
    {
        // Brings back the normal look if a null sprite was assigned, for example an unset
        // pressedSprite in OnMouseDown.
        if (spriteRenderer.sprite == null)
        {
            spriteRenderer.sprite = normalSprite;
            spriteRenderer.color = normalColor;
        }
    }
	
	void OnMouseExit()
	{
		if (isActive)
		{
			spriteRenderer.sprite = normalSprite;
			spriteRenderer.color = normalColor;
		}
	}
	
	void OnMouseUp()
	{
		if (isActive)
		{
			spriteRenderer.sprite = normalSprite;
			spriteRenderer.color = normalColor;
		}
	}
	
	void OnMouseDown()
	{
		if (isActive)
		{
			spriteRenderer.sprite = pressedSprite;
			spriteRenderer.color = pressedColor;
		}
	}
	
	void OnMouseUpAsButton()
	{
		// A release that happens while more than one finger is down does not count as a click.
		if (Input.touchCount > 1)
		{
			return;
		}

		if (isActive)
		{
			spriteRenderer.sprite = hoverSprite;
			spriteRenderer.color = hoverColor;
			
			spriteRenderer.sprite = normalSprite;
			spriteRenderer.color = normalColor;
			
			if (soundPrefab != null && GameManager.isSound)
			{
				Instantiate(soundPrefab);
			}
			
			// By default we check if this game object implements a button listener
			if (buttonListener != null)
			{
				buttonListener.OnEvent();
			}
			
			// If the "sceneToLoad" value has been set then we load it
			if (sceneToLoad != "none")
			{
				Application.LoadLevel (sceneToLoad);
			}
		}
	}
}
