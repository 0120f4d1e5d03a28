using UnityEngine;

/// <summary>
/// Score screen manager
/// </summary>
public class Score : IGame
{
    /// <summary>
    /// Total money text
    /// </summary>
    TextMesh MoneyText;
    /// <summary>
    /// Total distance text
    /// </summary>
    TextMesh MetersText;
    /// <summary>
    /// Final score text
    /// </summary>
    TextMesh TotalText;
	Transform bonus_txt;
	public bool isShowAds;

	public override void Awake()
	{
		base.Awake();
		MoneyText = transform.Find("MoneyText").GetComponent<TextMesh>();
		MetersText = transform.Find("MetersText").GetComponent<TextMesh>();
		TotalText = transform.Find("TotalText").GetComponent<TextMesh>();
		bonus_txt = transform.Find ("bonus_txt");
	}
    /// <summary>
    /// Called when show this screen
    /// </summary>
	public void OnShow()
	{
		UIManager.Get ("Game").SendMessage ("SetCols",false,SendMessageOptions.DontRequireReceiver);
		GameManager.isPaused = true;

		//tính diểm
		int highscore = PlayerPrefs.GetInt("Highscore");
		// One point per 4 meters, rounded down, plus coins; e.g. 1030 m and 15 coins give 257 + 15
		// = 272.
		int s = (int) Mathf.Floor(GameManager.CurrentMeters / 4) + GameManager.CurrentCoins;
		if(s > highscore){//tính điểm cao nhất
			// The stored high score is the raw score, without the 200 bonus.
			PlayerPrefs.SetInt("Highscore",s);
			bonus_txt.gameObject.SetActive(true);
			// A new high score pays 200 extra coins; it is left out of the displayed total.
			s += 200;//cộng thêm nếu lập kĩ lục
		}else
			bonus_txt.gameObject.SetActive(false);

		GameManager.Coins += s;//cộng điển vào số điểm có
		GameManager.Save("Coins",GameManager.Coins);
		Refresh();

		// The ad is deferred to the next OnGUI call and shown only once per display.
		isShowAds = true;


	}
	public void OnGUI(){
		if (isShowAds) {
			// isShowAds is cleared after the call so the interstitial isn't requested again on
			// every GUI event.
			ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
			isShowAds = false;
		}
	}
    /// <summary>
    /// Refresh content
    /// </summary>
	public void Refresh()
	{
		MoneyText.text = GameManager.CurrentCoins.ToString();
		MetersText.text = GameManager.CurrentMeters.ToString();
		// Repeats the score formula from OnShow without the bonus, so both must change together.
		TotalText.text = ((int)Mathf.Floor (GameManager.CurrentMeters / 4) + GameManager.CurrentCoins).ToString();
	}
    /// <summary>
    /// Called when play button clicked
    /// </summary>
	public void OnPlay()
	{
		// Re-enables the colliders that OnShow turned off on the Game screen.
		UIManager.Get ("Game").SendMessage ("SetCols",true);
		UIManager.Set("Game",false);
		UIManager.Set("Score",false);
		UIManager.Inst("Loading");
		UIManager.Set("Loading",true);
		UIManager.Get("Loading").SendMessage("Set",LoadingState.Play);
		// Score is destroyed, not just hidden, so each run creates a new instance.
		UIManager.Destroy("Score");
	}
    /// <summary>
    /// Called when shop button clicked
    /// </summary>
	public void OnShop()
	{
		UIManager.Get ("Game").SendMessage ("SetCols",true);
		UIManager.Set("Game",false);
		UIManager.Set("Score",false);
		UIManager.Inst("Loading");
		UIManager.Set("Loading",true);
		UIManager.Get("Loading").SendMessage("Set",LoadingState.Shop);
		UIManager.Destroy("Score");
	}
    /// <summary>
    /// Called when menu button clicked
    /// </summary>
	public void OnMenu()
	{
		UIManager.Get ("Game").SendMessage ("SetCols",true);
		UIManager.Set("Game",false);
		UIManager.Set("Score",false);
		UIManager.Inst("Loading");
		UIManager.Set("Loading",true);
		UIManager.Get("Loading").SendMessage("Set",LoadingState.Menu);
		UIManager.Destroy("Score");
	}

	void Update () {
	
	}
}
