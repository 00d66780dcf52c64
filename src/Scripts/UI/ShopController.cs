/*
 * Runs a shop screen that shows the player's level and two balances, and sells stat improvements,
 * kit items and body forms. When the player can't afford something, it offers an ad reward
 * instead. Each purchase takes two steps: a buy method either fills the confirm panel or shows the
 * no-money panel, and it writes the pending choice to the PlayerPrefs keys "Shop_BuyId" and
 * "Shop_BuyType". confirmMenuAccept later reads those keys and applies the purchase. statusMenuKit
 * and the "Shop_BodyType" key together hold what the kit preview shows. The exchange panel keeps
 * its own state in "Exchange_Type" and "Exchange_Point".
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopController : MonoBehaviour
{    
    public GameObject subConfirmMenuBuy;
		public Text subConfirmHeader;
		public Text subConfirmText;
		public Text subConfirmCost;
		public Image subConfirmImage;
		/// <summary>
		/// Index 0 is shown for prices paid with getPlayerMoney (kits, forms) and index 1 for
		/// prices paid with getPlayerSpecMoney (improvements).
		/// </summary>
		public Sprite[] subConfirmCoins;
	
	[Space(5)]
	
		public Text txtNoMoneyNeed;
		public Image imgNoMoneyImg;
	
	[Space(10)]
		
		public Text txtPlayerLevel;
		public Text[] txtPlayerMoney;
		public Text[] txtPlayerSpecMoney;
		
	[Space(10)]
		
		public Text txtImproDamage;
		public Text txtImproHealth;
		public Text txtImproSpeed;
		
	[Space(10)]
		
		public Image imgButDamage;
		public Image imgButHealth;
		public Image imgButSpeed;
		
	[Space(5)]
		
		public Sprite sprButActivePlus;
		public Sprite sprButInActivePlus;
		
	[Space(5)]
	
		public Image imgTabSpr;
		public Sprite[] sprTab;
	
	[Header("Exchange element")]
	
		public GameObject subMenuExchange;
		public GameObject subMenuNoMoney;
		public GameObject objExchLeftInActive;
		public GameObject objExchRightInActive;
		public Text txtExchLVLToDNACount;
		public Text txtExchDNAToLVLCount;
		public Text txtExchCosts;
		public Image imgExchCostsIcon;
		/// <summary>
		/// Index 0 marks a cost in spec money and index 1 a cost in money. updateExchMenuContent
		/// relies on this order by indexing with Exchange_Type - 1.
		/// </summary>
		public Sprite[] sprExchCostsIcon;
		
	[Header("Kit component")]	
		public Image[] imgKitItem;
		/// <summary>
		/// Indexed by kitID - 1 like imgKitItem; updateKitPreview returns early if either entry is
		/// null.
		/// </summary>
		public GameObject[] objKitLock;
		/// <summary>
		/// One lock per body form; only the first three entries are read.
		/// </summary>
		public GameObject[] objFormLock;
	
	/// <summary>
	/// Amount granted by the pending ad. For DNA it lies between 150 and maxRewardForAds. For LVL
	/// it is 1 when the ad is available and -1 while it is on cooldown.
	/// </summary>
	private int rewardForAds = 0;
	/// <summary>
	/// 0 means the pending ad pays money (DNA); 1 means it pays spec money (LVL). Set by
	/// showNoMoneyMenu.
	/// </summary>
	private int rewardForAdsType = 0;
	/// <summary>
	/// Zero-based index of the item previewed in each of the four kit slots, addressed as kitID -
	/// 1. Callers must pass a kitID from 1 to 4, or the array index is out of range.
	/// </summary>
	private int[] statusMenuKit = new int[4];
	
	public int getRewardForAdsType() { return rewardForAdsType; }
	
	/// <summary>
	/// Clears any pending purchase left from an earlier session before anything reads it, so
	/// confirmMenuAccept can't apply a stale choice.
	/// </summary>
	void Start()
		{
		PlayerPrefs.DeleteKey("Shop_BuyId");
		PlayerPrefs.DeleteKey("Shop_BuyType");
		
		subConfirmMenuBuy.SetActive(false);
		
		OnShopMenuShow();
		
		subMenuExchange.SetActive(false);
		subMenuNoMoney.SetActive(false);
		
		MenuInterfaceController.Link.subMenuPurchase.SetActive(false);
		}
	
	/// <summary>
	/// Refreshes all labels from the player controller. Called after every confirm or cancel, so
	/// balances and button sprites always match the latest purchase.
	/// </summary>
	public void updateInterfaceElement()
		{
		txtPlayerLevel.text = "" + GameLogic.LinkOnObj.plController.getPlayerLevel();
		
		for (int i=0; i<txtPlayerMoney.Length; i++)
			{
			txtPlayerMoney[i].text = "" + GameLogic.LinkOnObj.plController.getPlayerMoney();
			}
		
		for (int i=0; i<txtPlayerSpecMoney.Length; i++)
			{
			txtPlayerSpecMoney[i].text = "" + GameLogic.LinkOnObj.plController.getPlayerSpecMoney();
			}
		
		// Stored improvement levels count from zero and are shown from one: a stored 0 displays as
		// 1.
		txtImproDamage.text = "" + (GameLogic.LinkOnObj.plController.getPlayerImprove(GameLogic.IMPROVE_DAMAGE) + 1);
		txtImproHealth.text = "" + (GameLogic.LinkOnObj.plController.getPlayerImprove(GameLogic.IMPROVE_HEALTH) + 1);
		txtImproSpeed.text = "" + (GameLogic.LinkOnObj.plController.getPlayerImprove(GameLogic.IMPROVE_SPEED) + 1);
		
		imgButDamage.gameObject.SetActive(true);
		imgButHealth.gameObject.SetActive(true);
		imgButSpeed.gameObject.SetActive(true);
		
		// A plus button gets the inactive sprite when spec money is below that improvement's
		// price. Since getCostImpro returns 1, any balance of 1 or more shows all three as active.
		if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() < getCostImpro(GameLogic.IMPROVE_DAMAGE))
			{ imgButDamage.sprite = sprButInActivePlus; }
			else imgButDamage.sprite = sprButActivePlus;
			
		if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() < getCostImpro(GameLogic.IMPROVE_HEALTH))
			{ imgButHealth.sprite = sprButInActivePlus; }
			else imgButHealth.sprite = sprButActivePlus;
		
		if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() < getCostImpro(GameLogic.IMPROVE_SPEED))
			{ imgButSpeed.sprite = sprButInActivePlus; }
			else imgButSpeed.sprite = sprButActivePlus;
			
		// Skin refresh is skipped only while the game status equals INTERFACE_GAME.
		if (GameLogic.LinkOnObj.getGameStatus() != GameLogic.INTERFACE_GAME)
			{
			GameLogic.LinkOnObj.plController.updatePlayerSkin();
			}
			
		GameLogic.LinkOnObj.plController.updateNickName();
		}
	
	/// <summary>
	/// If showConfirmMenu finds the price affordable, it opens the panel and the choice is stored
	/// as type 1. Otherwise type 3 marks that accepting should play an ad, and the no-money panel
	/// asks for spec money (coinType 1).
	/// </summary>
	public void buyImpro(int improID)
		{
		if (showConfirmMenu(improID))
			{
			PlayerPrefs.SetInt("Shop_BuyId", improID);
			PlayerPrefs.SetInt("Shop_BuyType", 1);
			}
			else
				{
				PlayerPrefs.SetInt("Shop_BuyType", 3);
				showNoMoneyMenu(getCostImpro(improID), 1);
				}
		}
	
	/// <summary>
	/// Price depends on the previewed index in statusMenuKit, so kitID must be 1 to 4. A shortfall
	/// is reported in money (coinType 0).
	/// </summary>
	public void buyKit(int kitID)
		{
		if (showConfirmWeaponMenu(kitID))
			{
			PlayerPrefs.SetInt("Shop_BuyId", kitID);
			PlayerPrefs.SetInt("Shop_BuyType", 2);
			}
			else
				{
				PlayerPrefs.SetInt("Shop_BuyType", 3);
				showNoMoneyMenu(getCostKit(kitID, statusMenuKit[kitID-1]), 0);
				}
		}
	
	/// <summary>
	/// typeID is a zero-based form index, as passed by changeBodyTab. A confirmed form is stored as
	/// type 4.
	/// </summary>
	public void buyFormType(int typeID)
		{
		if (showConfirmBodyTypeMenu(typeID))
			{
			PlayerPrefs.SetInt("Shop_BuyId", typeID);
			PlayerPrefs.SetInt("Shop_BuyType", 4);
			}
			else
				{
				PlayerPrefs.SetInt("Shop_BuyType", 3);
				showNoMoneyMenu(getCostForm(typeID), 0);
				}
		}
	
	/// <summary>
	/// Prepares the ad offer for the missing currency and shows how much is needed. It reads and
	/// writes the ad timers and counters in PlayerPrefs, and its rewardForAds value is what
	/// adsRewardMoney later pays out.
	/// </summary>
	private void showNoMoneyMenu(int needMoney, int coinType)
		{
		subConfirmMenuBuy.SetActive(false);
		subMenuNoMoney.SetActive(true);
		
		GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
		var unixTimestamp = (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);		
		rewardForAdsType = coinType;
		
		if (coinType == 0) 
			{
			// The cooldown is adsRewardLimitTime minutes, converted to seconds. A missing key
			// reads as 0, so the first offer always gets the full reward and resets the counter.
			if (PlayerPrefs.GetInt("Ads_LimitUnixTime") + (All_Variables.adsRewardLimitTime * 60) <= unixTimestamp)
				{
				rewardForAds = All_Variables.maxRewardForAds;
				PlayerPrefs.DeleteKey("Ads_LimitCount");
				}
				else
					{
					// Inside the cooldown, the first offer after a reset pays 500 and later ones
					// pay 150.
					if (PlayerPrefs.GetInt("Ads_LimitCount") <= 1) 
						rewardForAds = 500; 
						else rewardForAds = 150;
					}
			
			// The counter rises each time this panel opens for DNA, whether or not an ad is
			// watched.
			PlayerPrefs.SetInt("Ads_LimitCount", PlayerPrefs.GetInt("Ads_LimitCount") + 1);
			
			// The minimum clamp runs last and wins. If maxRewardForAds were below 150, the reward
			// would still be 150.
			if (rewardForAds > All_Variables.maxRewardForAds) rewardForAds = All_Variables.maxRewardForAds;
			if (rewardForAds < 150) rewardForAds = 150;
			
			ShopInterfaceController.Link.setButWatchVideoText("Watch video\n<size=15>(GET <color=#009000>" + rewardForAds + "</color> DNA)</size>");
			ShopInterfaceController.Link.setButPurchaseText("Purchase\n<size=15>(GET <color=#009000>5000+</color> DNA)</size>");
			}
			else
				{
				ShopInterfaceController.Link.setButPurchaseText("Purchase\n<size=15>(GET <color=#009000>5+</color> LVL)</size>");
				// The LVL ad has its own timestamp key, so its cooldown is independent of the DNA
				// one.
				if (PlayerPrefs.GetInt("Ads_LimitUnixTimeLVL") + (All_Variables.adsRewardLimitTime * 60) <= unixTimestamp) 
					{
					rewardForAds = 1;
					ShopInterfaceController.Link.setButWatchVideoText("Watch video\n<size=15>(GET <color=#009000>" + rewardForAds + "</color> LVL)</size>");
					}
					else
						{
						rewardForAds = -1;
						// Remaining minutes use integer division, so 119 seconds left shows as 1
						// min. The end time comes from the PlayerPrefs key, and the current time
						// from GameLogic.getUnixTime rather than the local timestamp.
						ShopInterfaceController.Link.setButWatchVideoText("Watch video\n<size=15>(not available <color=#009000>" + ((PlayerPrefs.GetInt("Ads_LimitUnixTimeLVL") + (All_Variables.adsRewardLimitTime * 60)) - GameLogic.LinkOnObj.getUnixTime()) / 60 + "</color> min)</size>");
						}
				}
		
		
		
		txtNoMoneyNeed.text = "" + needMoney;
		if (coinType == 0) 
			{
			imgNoMoneyImg.sprite = sprExchCostsIcon[1];
			}
			else
				{
				imgNoMoneyImg.sprite = sprExchCostsIcon[0];
				}
		}
	
	/// <summary>
	/// Returns false without touching the UI when spec money is short; buyImpro then shows the
	/// no-money panel instead. An improID matching none of the three constants leaves the previous
	/// body text in place.
	/// </summary>
	public bool showConfirmMenu (int improID)
		{
		if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() < getCostImpro (improID)) return false;
		
		subConfirmMenuBuy.SetActive(true);
		GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
		
		subConfirmHeader.text = "Cost of improvement:";
		if (improID == GameLogic.IMPROVE_DAMAGE) {
			subConfirmText.text = "Do you really want to improve your <color=green>damage</color>?";
		} else if (improID == GameLogic.IMPROVE_SPEED) {
			subConfirmText.text = "Do you really want to improve your <color=green>speed</color>?";
		} else if (improID == GameLogic.IMPROVE_HEALTH) {
			subConfirmText.text = "Do you really want to improve your max <color=green>health</color>?";
		}
		subConfirmImage.sprite = subConfirmCoins[1];
		subConfirmCost.text = "" + getCostImpro (improID);
		subConfirmImage.gameObject.SetActive(true);
		
		return true;
		}
		
		/// <summary>
		/// Every improvement costs 1 spec money, whatever its ID or level.
		/// </summary>
		private int getCostImpro(int improID)
			{
			return 1;
			}
			
		/// <summary>
		/// The price grows with the equipped form, which is one-based, and with the previewed index
		/// in steps of 500; kitID itself does not enter it. For example, with pKitBodyType 2 and
		/// index 3, the price is 2 * shopKitCost + 1000.
		/// </summary>
		private int getCostKit(int kitID, int kitType)
			{
			return All_Variables.shopKitCost * GameLogic.LinkOnObj.plController.pKitBodyType + 500 * (kitType - 1);
			}
			
		/// <summary>
		/// Linear in the zero-based form index: form 2 costs 2 * shopFormTypeCost, and index 0
		/// yields 0.
		/// </summary>
		private int getCostForm(int formID)
			{
			return All_Variables.shopFormTypeCost * formID;
			}
	
	/// <summary>
	/// Applies whatever the buy methods stored, then closes the panels. Types 1, 2 and 4 spend
	/// currency, while type 3 plays a rewarded ad.
	/// </summary>
	public void confirmMenuAccept ()
		{
		if (PlayerPrefs.GetInt("Shop_BuyType") == 1)
			{						
			int improID = PlayerPrefs.GetInt("Shop_BuyId");
			// Returns before the panel is closed, so the confirm panel stays open when no ID is
			// stored.
			if (improID <= 0) return;
			
			GameLogic.LinkOnObj.plController.setPlayerSpecMoney(GameLogic.LinkOnObj.plController.getPlayerSpecMoney() - getCostImpro(improID));
			GameLogic.LinkOnObj.plController.setPlayerImprove (improID, GameLogic.LinkOnObj.plController.getPlayerImprove(improID) + 1);
			GameLogic.LinkOnObj.plController.savePlayerData();
			} 
			else if (PlayerPrefs.GetInt("Shop_BuyType") == 2)
			{						
			int kitID = PlayerPrefs.GetInt("Shop_BuyId");
			int kitBodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);
			
			if (kitID <= 0) return;
			
			// The bought flag is set at the previewed index; kit types other than KIT_BODY_TYPE
			// are indexed by the current form as well.
			if (kitID == GameLogic.KIT_BODY_TYPE) {
				GameLogic.LinkOnObj.plController.pBoughtBodyType[statusMenuKit[kitID-1]] = true;
				}
				else if (kitID == GameLogic.KIT_BODY_VIEW) {
					GameLogic.LinkOnObj.plController.pBoughtBodyView[kitBodyType, statusMenuKit[kitID-1]] = true;
				}
				else if (kitID == GameLogic.KIT_SUBSTR) {
					GameLogic.LinkOnObj.plController.pBoughtSubstr[kitBodyType, statusMenuKit[kitID-1]] = true;
				}
				else if (kitID == GameLogic.KIT_CORE) {
					GameLogic.LinkOnObj.plController.pBoughtCore[kitBodyType, statusMenuKit[kitID-1]] = true;
				}
				
			// The price is computed again from the preview index, which is the same value the
			// confirm panel showed as long as the preview hasn't moved.
			GameLogic.LinkOnObj.plController.setPlayerMoney(GameLogic.LinkOnObj.plController.getPlayerMoney() - getCostKit(kitID, statusMenuKit[kitID-1]));
			
			// The item is owned by now, so changeKit equips it rather than starting another
			// purchase.
			changeKit (kitID);
			GameLogic.LinkOnObj.plController.savePlayerData();
			updateKitPreview (kitID);
			}
			else if (PlayerPrefs.GetInt("Shop_BuyType") == 4)
			{					
			// Here the stored ID is a zero-based form index, checked only against negative values.
			int kitID = PlayerPrefs.GetInt("Shop_BuyId");
			
			if (kitID < 0) return;
			
			GameLogic.LinkOnObj.plController.pBoughtBodyType[kitID] = true;	
			GameLogic.LinkOnObj.plController.setPlayerMoney(GameLogic.LinkOnObj.plController.getPlayerMoney() - getCostForm(kitID));			
			
			changeBodyTab(kitID);
			GameLogic.LinkOnObj.plController.savePlayerData();
			updateKitPreview (kitID);
			}
			else if (PlayerPrefs.GetInt("Shop_BuyType") == 3)
				{
				var unixTimestamp = (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);		
				// Does nothing while the LVL ad is on cooldown.
				if (rewardForAdsType == 1 && rewardForAds == -1) return;
				
				// The stored time is when the last DNA ad was watched, which is normally in the
				// past, so this check rarely blocks.
				if (PlayerPrefs.GetInt("Ads_LimitUnixTime") <= unixTimestamp) 
					{
					// In the editor the reward is granted at once, without showing an ad.
					if (Application.isEditor)
						{
						adsRewardMoney();
						}
						else
							{
							AdsManager.Instance.ShowRewardedVideo (adsRewardMoney);
							}
					}
					
				// Returns here so that an ad request neither plays the purchase sound nor counts
				// toward interstitials.
				SoundManager.LinkOnObj.playButtonClick();
				confirmMenuCancel();
				return;
				}
	
		// Reached only by completed purchases of types 1, 2 and 4, and by any other stored type
		// value.
		confirmMenuCancel();
		SoundManager.LinkOnObj.playShopBuy();		
			
		// Every tenth purchase shows an interstitial and resets the counter. The counter still
		// grows when ads are switched off.
		PlayerPrefs.SetInt("Data_AdsBuyShowCount", PlayerPrefs.GetInt("Data_AdsBuyShowCount") + 1);
		// Interstitials are skipped only while Data_NoAds holds exactly the value compared here.
		if (PlayerPrefs.GetInt("Data_NoAds") != 315)
			{
			if (PlayerPrefs.GetInt("Data_AdsBuyShowCount") >= 10)
				{	
				if (AdsManager.Instance != null) {
					AdsManager.Instance.ShowInterstitial ();
				}
				PlayerPrefs.DeleteKey("Data_AdsBuyShowCount");
				}
			}
		}
	
		/// <summary>
		/// Rewarded-video callback, also called directly in the editor. It pays out rewardForAds
		/// and starts the matching cooldown.
		/// </summary>
		void adsRewardMoney()
			{
			if (rewardForAds == -1) return;
			// DNA rewards are clamped to at least 150, so the value 1 can only mean the LVL
			// reward.
			if (rewardForAds == 1)
				{
				AnalyticsController.Link.buttonClick(@"[LVL] Watched ADS");
				GameLogic.LinkOnObj.plController.addPlayerSpecMoney(rewardForAds);
				var unixTimestamp = (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);                 
				PlayerPrefs.SetInt("Ads_LimitUnixTimeLVL", unixTimestamp);  
				}
				else
					{
					AnalyticsController.Link.buttonClick (@"[DNA] Watched ADS");
					// Keeps the minimum payout even if rewardForAds was changed after
					// showNoMoneyMenu set it.
					if (rewardForAds < 150) rewardForAds = 150;
					GameLogic.LinkOnObj.plController.addPlayerMoney(rewardForAds);
					var unixTimestamp = (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);                 
					PlayerPrefs.SetInt("Ads_LimitUnixTime", unixTimestamp);                     
					}
			}
	
	/// <summary>
	/// Shared exit for every panel: it drops the pending ID, brings back the monster view and
	/// refreshes the labels. "Shop_BuyType" itself is kept.
	/// </summary>
	public void confirmMenuCancel ()
		{
		subMenuNoMoney.SetActive(false);
		subMenuExchange.SetActive(false);
		PlayerPrefs.DeleteKey("Shop_BuyId");
		
		GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(true);
		
		subConfirmMenuBuy.SetActive(false);
		
		updateInterfaceElement();
		}
	
	/// <summary>
	/// Moves a slot's preview to the next item, wrapping to 0 past the last one. It equips the item
	/// only if it is owned; an unowned item is just shown locked.
	/// </summary>
	public void switchKitUp (int kitID)
		{
		if (kitID < 1 || kitID > 4) return;
		
		int kitBodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);		
		if (kitBodyType < 0) return;
		
		int maxKitPaintCount = 0;
		// The body-type and substr counts are taken from the equipped form, while the core count
		// uses the "Shop_BodyType" key. changeBodyTab keeps the two in step.
		int spectPlayerKitBodyType = GameLogic.LinkOnObj.plController.getPlayerKit (GameLogic.KIT_BODY_TYPE) - 1;
		
		// KIT_BODY_TYPE and KIT_BODY_VIEW both cycle over the same sprBody element count.
		if (kitID == GameLogic.KIT_BODY_TYPE)
			{
			maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprBody[spectPlayerKitBodyType].sprElement.Length;
			}
		else if (kitID == GameLogic.KIT_BODY_VIEW)
			{
			maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprBody[spectPlayerKitBodyType].sprElement.Length;
			}
		else if (kitID == GameLogic.KIT_SUBSTR)
			{
			maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprSubstrT[spectPlayerKitBodyType].sprElement.Length;
			}
		else if (kitID == GameLogic.KIT_CORE)
			{
			if (kitBodyType == 0) maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprForm1Core.Length;
				else if (kitBodyType == 1) maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprForm2Core.Length;
				else if (kitBodyType == 2) maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprForm3Core.Length;
			}
		
		// With 5 items, index 4 wraps to 0. If the count stays 0 (form not 0 to 2 for the core),
		// the index becomes 0.
		if (statusMenuKit[kitID-1] < maxKitPaintCount - 1)
			statusMenuKit[kitID-1]++;
			else
				statusMenuKit[kitID-1] = 0;
		
		// Only owned items are passed to changeKit, so moving the preview never opens a purchase
		// panel.
		if (kitID == GameLogic.KIT_BODY_TYPE && GameLogic.LinkOnObj.plController.pBoughtBodyType[statusMenuKit[kitID-1]]) {
			changeKit(kitID);
			}
			else if (kitID == GameLogic.KIT_BODY_VIEW && GameLogic.LinkOnObj.plController.pBoughtBodyView[kitBodyType, statusMenuKit[kitID-1]]) {
				changeKit(kitID);
			}
			else if (kitID == GameLogic.KIT_SUBSTR && GameLogic.LinkOnObj.plController.pBoughtSubstr[kitBodyType, statusMenuKit[kitID-1]]) {
				changeKit(kitID);
			}
			else if (kitID == GameLogic.KIT_CORE && GameLogic.LinkOnObj.plController.pBoughtCore[kitBodyType, statusMenuKit[kitID-1]]) {
				changeKit(kitID);
			}
			
		updateKitPreview(kitID);
		}
	
	/// <summary>
	/// Mirror of switchKitUp, stepping backward and wrapping from 0 to the last item.
	/// </summary>
	public void switchKitDown (int kitID)
		{
		if (kitID < 1 || kitID > 4) return;
		
		int kitBodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);		
		if (kitBodyType < 0) return;
		
		int maxKitPaintCount = 0;
		int spectPlayerKitBodyType = GameLogic.LinkOnObj.plController.getPlayerKit (GameLogic.KIT_BODY_TYPE) - 1;
		
		if (kitID == GameLogic.KIT_BODY_TYPE)
			{
			maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprBody[spectPlayerKitBodyType].sprElement.Length;
			}
		else if (kitID == GameLogic.KIT_BODY_VIEW)
			{
			maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprBody[spectPlayerKitBodyType].sprElement.Length;
			}
		else if (kitID == GameLogic.KIT_SUBSTR)
			{
			maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprSubstrT[spectPlayerKitBodyType].sprElement.Length;
			}
		else if (kitID == GameLogic.KIT_CORE)
			{
			if (kitBodyType == 0) maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprForm1Core.Length;
				else if (kitBodyType == 1) maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprForm2Core.Length;
				else if (kitBodyType == 2) maxKitPaintCount = GameLogic.LinkOnObj.SkinController.sprForm3Core.Length;
			}
		
		// With 5 items, index 0 wraps to 4. A count of 0 gives -1, which updateKitPreview ignores.
		if (statusMenuKit[kitID-1] > 0)
			statusMenuKit[kitID-1]--;
			else
				statusMenuKit[kitID-1] = maxKitPaintCount - 1;
		
		if (kitID == GameLogic.KIT_BODY_TYPE && GameLogic.LinkOnObj.plController.pBoughtBodyType[statusMenuKit[kitID-1]]) {
			changeKit(kitID);
			}
			else if (kitID == GameLogic.KIT_BODY_VIEW && GameLogic.LinkOnObj.plController.pBoughtBodyView[kitBodyType, statusMenuKit[kitID-1]]) {
				changeKit(kitID);
			}
			else if (kitID == GameLogic.KIT_SUBSTR && GameLogic.LinkOnObj.plController.pBoughtSubstr[kitBodyType, statusMenuKit[kitID-1]]) {
				changeKit(kitID);
			}
			else if (kitID == GameLogic.KIT_CORE && GameLogic.LinkOnObj.plController.pBoughtCore[kitBodyType, statusMenuKit[kitID-1]]) {
				changeKit(kitID);
			}

		updateKitPreview(kitID);
		}
	
				
	/// <summary>
	/// Equips the previewed item of a slot if owned, otherwise starts buyKit for it. Equipped
	/// values are stored one-based, so the preview index is increased by 1.
	/// </summary>
	public void changeKit(int kitID)
		{
		if (kitID < 1 || kitID > 4) return;
		int kitPaintID = statusMenuKit [kitID-1];
		
		int kitBodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);		
		if (kitBodyType < 0) return;
		
		// KIT_BODY_TYPE matches no branch here, so for it only the skin is refreshed and saved.
		if (kitID == GameLogic.KIT_BODY_VIEW) {
			if (GameLogic.LinkOnObj.plController.pBoughtBodyView[kitBodyType, kitPaintID])
				{
				GameLogic.LinkOnObj.plController.pKitBodyView = kitPaintID+1;
				}
				else { 
					buyKit(kitID);
					}
			} else if (kitID == GameLogic.KIT_SUBSTR)
				{
				if (GameLogic.LinkOnObj.plController.pBoughtSubstr[kitBodyType, kitPaintID])
					{
					GameLogic.LinkOnObj.plController.pKitSubstr = kitPaintID+1;
					}
					else { 
						buyKit(kitID);
						}
				} else if (kitID == GameLogic.KIT_CORE)
					{
					if (GameLogic.LinkOnObj.plController.pBoughtCore[kitBodyType, kitPaintID])
						{
						GameLogic.LinkOnObj.plController.pKitCore = kitPaintID+1;
						}
						else { 
							buyKit(kitID);
							}
					}
			
		// Runs on every path, even when a purchase panel was opened instead of equipping.
		GameLogic.LinkOnObj.plController.updatePlayerSkin();
		GameLogic.LinkOnObj.plController.savePlayerData();
		}
	
	/// <summary>
	/// Switching to an owned form equips it and resets view, core and substr to their first item,
	/// because item ownership is tracked per form. An unowned form starts buyFormType instead.
	/// </summary>
	public void changeBodyTab(int tabID)
		{
		if (tabID < 0 || tabID > 2) return;
		
		if (GameLogic.LinkOnObj.plController.pBoughtBodyType[tabID])
			{
			GameLogic.LinkOnObj.plController.pKitBodyType = tabID + 1;
			GameLogic.LinkOnObj.plController.pKitBodyView = 1;
			GameLogic.LinkOnObj.plController.pKitCore = 1;
			GameLogic.LinkOnObj.plController.pKitSubstr = 1;
			
			PlayerPrefs.SetInt("Shop_BodyType", tabID);
			
			// Previews return to index 0 to match the reset items, and all four slots are redrawn
			// for the new form.
			for (int i=0; i<statusMenuKit.Length; i++) statusMenuKit[i] = 0;
			for (int kit=1; kit<=4; kit++) updateKitPreview(kit);
			} 
			else
				{
				buyFormType(tabID);
				}
			
		GameLogic.LinkOnObj.plController.updatePlayerSkin();
		GameLogic.LinkOnObj.plController.savePlayerData();
		}
	
	/// <summary>
	/// Forms are paid for with getPlayerMoney. Returns false with the UI unchanged when the balance
	/// is short.
	/// </summary>
	bool showConfirmBodyTypeMenu (int formID)
		{
		if (GameLogic.LinkOnObj.plController.getPlayerMoney() < getCostForm(formID)) return false;
		
		subConfirmMenuBuy.SetActive(true);
		GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
		
		subConfirmHeader.text = "Cost of a new form:";
		subConfirmText.text = "Do you really want to buy a <color=green>new form</color>?";
		subConfirmImage.sprite = subConfirmCoins[0];
		subConfirmCost.text = "" + getCostForm(formID);
		subConfirmImage.gameObject.SetActive(true);
		
		return true;
		}
	
	/// <summary>
	/// Same check and panel as for forms, with the kit price taken at the slot's current preview
	/// index.
	/// </summary>
	bool showConfirmWeaponMenu (int kitID)
		{
		if (GameLogic.LinkOnObj.plController.getPlayerMoney() < getCostKit(kitID, statusMenuKit[kitID-1])) return false;
		
		subConfirmMenuBuy.SetActive(true);
		GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
		
		subConfirmHeader.text = "Cost of a new weapon:";
		subConfirmText.text = "Do you really want to buy a <color=green>new weapon</color>?";
		subConfirmImage.sprite = subConfirmCoins[0];
		subConfirmCost.text = "" + getCostKit(kitID, statusMenuKit[kitID-1]);
		subConfirmImage.gameObject.SetActive(true);
		
		return true;
		}
	
	/// <summary>
	/// Redraws one slot from statusMenuKit and "Shop_BodyType": the sprite, plus full opacity or
	/// alpha 0.8 with a lock, depending on ownership.
	/// </summary>
	void updateKitPreview (int kitID)
		{
		int kitBodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);		
		if (kitBodyType < 0) return;
		
		// The body-type slot has no item image. It only refreshes the three form locks and the tab
		// sprite for the current form.
		if (kitID == GameLogic.KIT_BODY_TYPE) {
			for (int i=0; i<3; i++)
					{
					if (objFormLock [i] != null) {
						if (GameLogic.LinkOnObj.plController.pBoughtBodyType[i]) objFormLock[i].SetActive(false);
							else objFormLock[i].SetActive(true);
						}
					}
			
			imgTabSpr.sprite = sprTab[kitBodyType];
			return;
			}
		
		bool form_bought = false;
		int kit_count = statusMenuKit[kitID-1];
		// A negative index, such as -1 from a zero-length wrap, leaves the slot unchanged.
		if (kit_count < 0) return;
		
		if (imgKitItem [kitID-1] == null) return;
		if (objKitLock [kitID-1] == null) return;
		
		if (kitID == GameLogic.KIT_BODY_VIEW) {
			imgKitItem[kitID-1].sprite = GameLogic.LinkOnObj.SkinController.sprBody[kitBodyType].sprElement[kit_count];
			
			if (GameLogic.LinkOnObj.plController.pBoughtBodyView[kitBodyType, kit_count]) { form_bought = true; } else { form_bought = false; }
			
			} else if (kitID == GameLogic.KIT_SUBSTR)
				{
				imgKitItem[kitID-1].sprite = GameLogic.LinkOnObj.SkinController.sprSubstrT[kitBodyType].sprElement[kit_count];

				if (GameLogic.LinkOnObj.plController.pBoughtSubstr[kitBodyType, kit_count]) { form_bought = true; } else { form_bought = false; }
				
				} else if (kitID == GameLogic.KIT_CORE)
					{
					// Any form value other than 0 or 1 falls through to the third form's core
					// sprites.
					if (kitBodyType == 0) {
						imgKitItem[kitID-1].sprite = GameLogic.LinkOnObj.SkinController.sprForm1Core[kit_count].sprCore;
						}
						else if (kitBodyType == 1) {
							imgKitItem[kitID-1].sprite = GameLogic.LinkOnObj.SkinController.sprForm2Core[kit_count].sprCore;
							}
							else {
								imgKitItem[kitID-1].sprite = GameLogic.LinkOnObj.SkinController.sprForm3Core[kit_count].sprCore;
								}
					
					if (GameLogic.LinkOnObj.plController.pBoughtCore[kitBodyType, kit_count]) { form_bought = true; } else { form_bought = false; }
					}
		
		if (form_bought) {
			imgKitItem[kitID-1].color = new Color (1f, 1f, 1f, 1f);
			objKitLock[kitID-1].SetActive (false);
			} 
			else 
				{
				imgKitItem[kitID-1].color = new Color (1f, 1f, 1f, 0.8f);
				objKitLock[kitID-1].SetActive (true);
				}
		}
		
	/// <summary>
	/// Must run before any preview is drawn: it copies the equipped one-based kit into zero-based
	/// preview indexes and "Shop_BodyType". updateKitPreview reads both.
	/// </summary>
	public void OnShopMenuShow()
		{
		statusMenuKit[0] = GameLogic.LinkOnObj.plController.pKitBodyType - 1;
		statusMenuKit[1] = GameLogic.LinkOnObj.plController.pKitBodyView - 1;
		statusMenuKit[2] = GameLogic.LinkOnObj.plController.pKitSubstr - 1;
		statusMenuKit[3] = GameLogic.LinkOnObj.plController.pKitCore - 1;
			
		PlayerPrefs.SetInt("Shop_BodyType", GameLogic.LinkOnObj.plController.getPlayerKit (GameLogic.KIT_BODY_TYPE) - 1);
		
		updateKitPreview (1);
		updateKitPreview (2);
		updateKitPreview (3);
		updateKitPreview (4);
		
		updateInterfaceElement();
		}
		
		/// <summary>
		/// Formats seconds as mm:ss with two-digit padding: 125 gives "02:05". Minutes are not
		/// capped, so 6000 gives "100:00".
		/// </summary>
		string convertSecondToTime(int seconds)
			{
			int sec = 0;
			int min = 0;
			
			if (seconds >= 60) 
				{
				min = seconds / 60;
				sec = seconds - (min * 60);
				} 
				else
					{
					sec = seconds; min = 0;
					}
					
			string sec_addition = sec >= 10 ? "" + sec : "0" + sec;
			string min_addition = min >= 10 ? "" + min : "0" + min;
			
			return min_addition + ":" + sec_addition;
			}
	
	/// <summary>
	/// sign 0 decreases the amount and any other value increases it. The type is set to 1, and the
	/// amount is kept when switching from the other direction.
	/// </summary>
	public void exchangeLVLToDNA (int sign)
		{
		PlayerPrefs.SetInt("Exchange_Type", 1);
			
		if (sign == 0)
			{
			// In this direction the amount is money to receive, so it moves in steps of
			// exchLVLToDNA.
			PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") - All_Variables.exchLVLToDNA);
			}
			else
				{
				PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") + All_Variables.exchLVLToDNA);
				}
				
			// Clamps at 0, so repeated decreases never go negative.
			if (PlayerPrefs.GetInt("Exchange_Point") < 0) PlayerPrefs.SetInt("Exchange_Point", 0);
		
		updateExchMenuContent();
		}

	
	/// <summary>
	/// Same as exchangeLVLToDNA, with type 2 and steps of one unit of spec money.
	/// </summary>
	public void exchangeDNAToLVL (int sign)
		{
		PlayerPrefs.SetInt("Exchange_Type", 2);
		
		if (sign == 0)
			{
			PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") - 1);
			}
			else
				{
				PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") + 1);
				}
				
		if (PlayerPrefs.GetInt("Exchange_Point") < 0) PlayerPrefs.SetInt("Exchange_Point", 0);
		
		updateExchMenuContent();
		}

		/// <summary>
		/// Type 1 charges spec money as count / exchLVLToDNA, rounded down. If exchLVLToDNA were
		/// 100, 300 money would cost 3. Type 2 charges exchDNAToLVL money per unit. Any other type
		/// costs 0.
		/// </summary>
		int getCostExch (int type, int count)
			{
			if (type == 1) return count / All_Variables.exchLVLToDNA;
				else
					if (type == 2) return All_Variables.exchDNAToLVL * count;
				
			return 0;
			}

	public void openExchangeMenu ()
		{
		AnalyticsController.Link.buttonClick(@"Open Exchange Menu");
		
		GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
		subMenuExchange.SetActive(true);
		
		// Starts the exchange from nothing selected, so updateExchMenuContent shows zeros.
		PlayerPrefs.DeleteKey("Exchange_Point");
		PlayerPrefs.DeleteKey("Exchange_Type");
		
		updateExchMenuContent();
		}

		/// <summary>
		/// Trades only if the paying balance covers the amount. On a shortfall it switches to the
		/// ad offer in the currency being paid and leaves the exchange panel open.
		/// </summary>
		public void exchangeMenuAccept ()
			{
			if (PlayerPrefs.GetInt("Exchange_Type") == 1)
				{
				if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() >= getCostExch(1, PlayerPrefs.GetInt("Exchange_Point")))
					{
					GameLogic.LinkOnObj.plController.setPlayerSpecMoney(GameLogic.LinkOnObj.plController.getPlayerSpecMoney() - getCostExch(1, PlayerPrefs.GetInt("Exchange_Point")));
					GameLogic.LinkOnObj.plController.addPlayerMoney(PlayerPrefs.GetInt("Exchange_Point"));
					}
					else
						{
						// Type 3 makes the next confirmMenuAccept play an ad instead of completing
						// this exchange.
						PlayerPrefs.SetInt("Shop_BuyType", 3);
						showNoMoneyMenu(getCostExch(1, PlayerPrefs.GetInt("Exchange_Point")), 1);
						return;
						}
				}
				else if (PlayerPrefs.GetInt("Exchange_Type") == 2)
					{
					if (GameLogic.LinkOnObj.plController.getPlayerMoney() >= getCostExch(2, PlayerPrefs.GetInt("Exchange_Point")))
						{
						GameLogic.LinkOnObj.plController.setPlayerMoney(GameLogic.LinkOnObj.plController.getPlayerMoney() - getCostExch(2, PlayerPrefs.GetInt("Exchange_Point")));
						GameLogic.LinkOnObj.plController.addPlayerSpecMoney(PlayerPrefs.GetInt("Exchange_Point"));
						}
						else
							{
							PlayerPrefs.SetInt("Shop_BuyType", 3);
							showNoMoneyMenu(getCostExch(2, PlayerPrefs.GetInt("Exchange_Point")), 0);
							return;
							}
					}
				
			exchangeMenuCancel();
			}
	
		/// <summary>
		/// Clears both exchange keys so the next exchange starts over at zero.
		/// </summary>
		public void exchangeMenuCancel ()
			{
			GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(true);
			subMenuExchange.SetActive(false);
			
			PlayerPrefs.DeleteKey("Exchange_Point");
			PlayerPrefs.DeleteKey("Exchange_Type");
			}
		
		/// <summary>
		/// Redraws the exchange panel from the two PlayerPrefs keys, and is called after every
		/// change to them.
		/// </summary>
		public void updateExchMenuContent()
			{
			txtExchCosts.text = "It costs: " + getCostExch(PlayerPrefs.GetInt("Exchange_Type"), PlayerPrefs.GetInt("Exchange_Point"));
				
			// Only the label of the chosen direction is updated, and the other side's overlay
			// object is switched on.
			if (PlayerPrefs.GetInt("Exchange_Type") == 1)
				{
				txtExchLVLToDNACount.text = "" + PlayerPrefs.GetInt("Exchange_Point");
				objExchRightInActive.SetActive(true);
				}
				else if (PlayerPrefs.GetInt("Exchange_Type") == 2)
					{
					txtExchDNAToLVLCount.text = "" + PlayerPrefs.GetInt("Exchange_Point");
					objExchLeftInActive.SetActive(true);
					}
					else
						{
						txtExchDNAToLVLCount.text = "0";
						txtExchLVLToDNACount.text = "0";
						objExchLeftInActive.SetActive(false);
						objExchRightInActive.SetActive(false);
						}
						
			// An amount of 0 turns both overlays off and hides the cost icon, whatever the type.
			if (PlayerPrefs.GetInt("Exchange_Point") == 0)
				{
				objExchLeftInActive.SetActive(false);
				objExchRightInActive.SetActive(false);
				imgExchCostsIcon.gameObject.SetActive(false);
				}
				else {
					imgExchCostsIcon.gameObject.SetActive(true);
					// Exchange_Type 1 picks the spec money icon and 2 picks the money icon.
					imgExchCostsIcon.sprite = sprExchCostsIcon[PlayerPrefs.GetInt("Exchange_Type") - 1];
					}
			}
}
