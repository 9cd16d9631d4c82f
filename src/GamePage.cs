using UnityEngine;
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class GamePage : Page
{
	float kStoreToggleDuration = 0.25f;
	
	float _dt;
	float _updateTextDelay;
	float _secondDelay;
	
	FButton _cookieButton;
	FLabel _cookieCountLabel;
	float _cookieCount;
	float _lifetimeCookies;
	float _lifetimeCookiesPrevious;
	
	FSprite _sunburst;
	
	FLabel _cpsLabel;
	float _cps;
	float _cpsMultiplier = 1;//cps * this number. bought via upgrades
	float _clickValue;
	
	//used to make cps smoother if user spams clicks
	float _clicksPerSecond;
	
	//cookie milk going through the middle of the game screen
	FSprite[] _milk;
	int _lastMilkIndex;
	
	//pointers pointing at cookie button, for easter eggs
	FContainer _pointerContainer;
	List<FSprite> _pointers;

	//scroll camera & scroll stage to limit building
	//interface to be in a separate scroll view layer
	GameObject _scrollCameraHolder;
	FStage _scrollStage;
	Camera _scrollCamera;
	
	FScrollList _buildingScrollList;
	FScrollList _upgradeScrollList;
	
	FContainer _storeBackground;
	FSprite _storeHeader;
	
	//ad camera & ad stage to allow for confirmation dialogs above ads etc
	GameObject _adCameraHolder;
	Camera _adCamera;
	FStage _adStage;
	
	//we store these and when the draw tree rebuilds we apply
	//our previous properties to ensure view consistency
	FSprite[] _backgroundCookies;
	TweenChain[] _backgroundCookieRotation;
	static int kMaxBackgroundCookies = 200;
	static float kBackgroundCookiesSpeed = 1.5f;
	
	//some gameplay/ui variables
	static int kVisibleBuildingItems = 2;
	
	float _autosaveDelay;
	
	FContainer _storeButtonContainer;
	FButton _storeToggleButton;
	bool _storeOpen;
	
	FSprite _tagButton;
	FLabel _tagButtonLabel;
	int _storeBadgeCount;
	
	bool _closing, _opening;
	float _orgCameraHeight;
	
	bool _resizedForAd;
	FContainer _moreApps;
	bool _gameRunning;
	float _adHeight;
	
	FContainer _confirmationDialog;
	UpgradeItem _currentUpgradeItem;
	
	int _currentQuote;
	FLabel _quote;
	
	float _offlineCPSMultiplier;
	FContainer _offlineDialog;
	
	public GamePage() 
	{				
		this.ListenForUpdate(HandleUpdate);
		ListenForResize(HandleResize);
	}
	
	//used to spawn background cookies, looks better smaller
	Vector2 GetNewBackgroundCookiePos (FSprite cookie)
	{
		Vector2 pos;
		pos.x = UnityEngine.Random.Range(cookie.width / 2, Futile.screen.width - cookie.width / 2);
		pos.y = Futile.screen.height + UnityEngine.Random.Range(cookie.height / 2, Futile.screen.height - cookie.height / 2);
		return pos;
	}
	
	public override void Start ()
	{					
		//init stuff
		_secondDelay = 0.0f;
		_clicksPerSecond = 0.0f;
		_storeOpen = true;
		
		_backgroundCookies = new FSprite[kMaxBackgroundCookies];
		_backgroundCookieRotation = new TweenChain[kMaxBackgroundCookies];
		
		//create our background cookies
		for(int i = 0; i < kMaxBackgroundCookies; i++) {
			_backgroundCookies[i] = new FSprite("CookieSmall");
			AddChild(_backgroundCookies[i]);
			
			Vector2 pos = GetNewBackgroundCookiePos(_backgroundCookies[i]);
			_backgroundCookies[i].x = pos.x;
			_backgroundCookies[i].y = pos.y;
			
			//adding some random rotation to half of them
			if(UnityEngine.Random.Range(0, 2) == 1) {
				//randomly spin it in a direction
				float direction = 1;
				if(UnityEngine.Random.Range(0, 2) == 1) {
					direction = -1;
				}
				
				float speed = UnityEngine.Random.Range(2.0f, 10.0f);
				
				_backgroundCookieRotation[i] = new TweenChain();
				_backgroundCookieRotation[i].setIterations(-1, LoopType.RestartFromBeginning);
				_backgroundCookieRotation[i].append(new Tween(_backgroundCookies[i], speed, new TweenConfig().floatProp("rotation", 360 * direction)));
				_backgroundCookieRotation[i].play();
			}
			else {
				_backgroundCookieRotation[i] = null;
			}
		}
		
		//create our camera to render our blocking area
		Futile.instance.camera.cullingMask = 1 << LayerMask.NameToLayer("Default");
		_scrollCameraHolder = new GameObject();
		_scrollCameraHolder.transform.parent = Futile.instance.camera.transform;
		_scrollCameraHolder.name = "Scroll Camera";
    	_scrollCamera = _scrollCameraHolder.AddComponent<Camera>();
    	_scrollCamera.CopyFrom(Futile.instance.camera);
    	_scrollCamera.enabled = true;
		_scrollCamera.depth = _scrollCamera.depth + 1;
		_scrollCamera.clearFlags = CameraClearFlags.Depth;
		_scrollCamera.cullingMask = 1 << LayerMask.NameToLayer("Scroll Layer");
		_scrollCamera.aspect = Futile.instance.camera.aspect;
		
		FSprite tempSprite = new FSprite("ShopItemBackgrounEdge");
		float sprHeight = tempSprite.height * kVisibleBuildingItems;
		SetScissorRect(_scrollCamera, new Rect(0, 0, 1.0f, sprHeight / Futile.screen.height));
		
		_orgCameraHeight = _scrollCamera.rect.height;
		
		//create our scroll stage		
		_scrollStage = new FStage("Scroll Layer");
		_scrollStage.layer = LayerMask.NameToLayer("Scroll Layer");
		Futile.AddStage(_scrollStage);
		
		shouldSortByZ = true;
		
		//get saved data from last game session
		_cookieCount = PlayerPrefs.GetFloat("Cookies");
		_lifetimeCookies = PlayerPrefs.GetFloat("CookiesLifetime");
		_lifetimeCookiesPrevious = _lifetimeCookies;
		_cps = PlayerPrefs.GetFloat("CPS");
		_clickValue = PlayerPrefs.GetFloat("ClickValue");
		_cpsMultiplier = PlayerPrefs.GetFloat("CPSMultiplier");
		_offlineCPSMultiplier = PlayerPrefs.GetFloat("OfflineCPSMultiplier");
				
		//sunburst background
		_sunburst = new FSprite("SunBurst");
		_sunburst.x = Futile.screen.halfWidth;
		_sunburst.y = Futile.screen.halfHeight;
		_sunburst.scale = 3.0f;
		AddChild(_sunburst);
		
		TweenChain tc = new TweenChain();
		tc.setIterations(-1, LoopType.RestartFromBeginning);
		tc.append(new Tween(_sunburst, 30, new TweenConfig().floatProp("rotation", 360)));
		tc.play();		
		
		//cookie button
		_cookieButton = new FButton("CookieLarge");
		_cookieButton.x = Futile.screen.halfWidth;
		_cookieButton.y = Futile.screen.halfHeight;
		_cookieButton.SignalPress += HandleCookieButtonSignalPress;
		_cookieButton.SignalRelease += HandleCookieButtonSignalRelease;
		AddChild(_cookieButton);
		
		//cookie count
		_cookieCountLabel = new FLabel(GameConfig.kFontName, string.Format("{0}", Util.FormatNumber(_cookieCount, 0) ));
		_cookieCountLabel.scale = 0.8f;
		
		//top counter background
		FSprite background = new FSprite("WhiteSquare");
		background.width = Futile.screen.width;
		background.height = _cookieCountLabel.textRect.height * 3;
		background.x = Futile.screen.halfWidth;
		background.y = Futile.screen.height - background.height / 2;
		background.color = Color.black;
		background.alpha = 0.59f;
		AddChild(background);
		
		_cookieCountLabel.alignment = FLabelAlignment.Center;
		_cookieCountLabel.x = Futile.screen.halfWidth;
		_cookieCountLabel.y = Main.instance.height - _cookieCountLabel.textRect.height / 2;
		AddChild(_cookieCountLabel);
		
		//cookies text
		FLabel cookiesText = new FLabel(GameConfig.kFontName, string.Format("{0}", GameConfig.kType ));
		cookiesText.alignment = FLabelAlignment.Center;
		cookiesText.scale = 0.8f;
		cookiesText.x = Futile.screen.halfWidth;
		cookiesText.y = _cookieCountLabel.y - _cookieCountLabel.textRect.height / 2 - cookiesText.textRect.height / 6;
		AddChild(cookiesText);
				
		//cps text
		_cpsLabel = new FLabel(GameConfig.kFontName, string.Format("per second: {1}", GameConfig.kCPS, Util.FormatNumber(_cps, 1)));
		_cpsLabel.alignment = FLabelAlignment.Center;
		_cpsLabel.scale = 0.7f;
		_cpsLabel.x = Futile.screen.halfWidth;
		_cpsLabel.y = cookiesText.y - cookiesText.textRect.height / 2 - _cpsLabel.textRect.height / 6;
		AddChild(_cpsLabel);
		
		//more apps button		
		FButton moreAppsButton = new FButton("MoreButton");
		moreAppsButton.scale = 0.75f;
		moreAppsButton.x = Futile.screen.width - (moreAppsButton.sprite.width / 2.0f + Futile.screen.width * 0.008f);
		moreAppsButton.y = Futile.screen.height - (moreAppsButton.sprite.height / 2.0f + Futile.screen.height * 0.004f);
		moreAppsButton.SignalRelease += MoreButton_HandleSignalRelease;
		AddChild(moreAppsButton);
		
		//create moving milk sprites
		_milk = new FSprite[2];
		_milk[0] = new FSprite("Milk");
		float milkStartY = Futile.screen.height * 0.15f - _milk[0].height / 2;
		_milk[0].scale = 2.0f;
		_milk[0].x = Futile.screen.width - _milk[0].width / 2;
		_milk[0].y = milkStartY;
		AddChild(_milk[0]);
		
		_milk[1] = new FSprite("Milk");	
		_milk[1].scale = 2.0f;
		_milk[1].x = _milk[0].x - _milk[1].width;
		_milk[1].y = milkStartY;
		AddChild(_milk[1]);
		
		_lastMilkIndex = 1;
		
		//create our pointer container, then re-create the pointers
		//if any exist. we do this to start their looping animations
		_pointerContainer = new FContainer();
		_pointerContainer.x = Futile.screen.halfWidth;
		_pointerContainer.y = Futile.screen.halfHeight;
		AddChild(_pointerContainer);
		
		//we create the store differently/after so the camera colour & first
		//building/upgrades doesn't overlap the main store background
		_storeBackground = new FContainer();
		AddChild(_storeBackground);
		
		FSprite corner = new FSprite("DialogCorner");
		corner.x = corner.width / 2;
		corner.y = 0;
		_storeBackground.AddChild(corner);
		
		FSprite cornerFlippedH = new FSprite("DialogCorner");
		cornerFlippedH.x = Futile.screen.width - corner.width / 2;
		cornerFlippedH.y = corner.y;
		cornerFlippedH.scaleX = -1;
		_storeBackground.AddChild(cornerFlippedH);
		
		_storeHeader = new FSprite("DialogMiddle");
		_storeHeader.x = Futile.screen.halfWidth;
		_storeHeader.y = corner.y;
		_storeHeader.width = Futile.screen.width - (corner.width * 2);
		_storeBackground.AddChild(_storeHeader);
		
		FSprite cornerFullScreen = new FSprite("DialogMiddle");
		cornerFullScreen.width = Futile.screen.width;
		cornerFullScreen.height = Futile.screen.halfHeight;
		cornerFullScreen.x = Futile.screen.halfWidth;
		cornerFullScreen.y = _storeHeader.y - _storeHeader.height / 2 - cornerFullScreen.height / 2;
		_storeBackground.AddChild(cornerFullScreen);
		
		//scroll list for buildings, max 2 items in view under 1440x960
		float listWidth = Futile.screen.width;
		float listHeight = tempSprite.height;
		sprHeight = listHeight * kVisibleBuildingItems;
		_buildingScrollList = new FScrollList(FScrollListType.Vertical, listWidth, 
			sprHeight, tempSprite.height);
		_buildingScrollList.x = Futile.screen.halfWidth - (listWidth / 2);
		_buildingScrollList.y = sprHeight / 2;
		_buildingScrollList.onItemClick += BuildingItemClicked;
		_buildingScrollList.onListTouched += ScrollListTouched;
		_scrollStage.AddChild(_buildingScrollList);
		
		//scroll list for upgrades
		listWidth = Futile.screen.width;
		//height is same as a building item height
		listHeight = tempSprite.height;
		_upgradeScrollList = new FScrollList(FScrollListType.Horizontal, listWidth, 
			listHeight, tempSprite.height);	
		_upgradeScrollList.x = 0;
		_upgradeScrollList.y = tempSprite.height * kVisibleBuildingItems + tempSprite.height / 2;
		_upgradeScrollList.onItemClick += UpgradeItemClicked;
		_upgradeScrollList.onListTouched += ScrollListTouched;
		AddChild(_upgradeScrollList);
		
		if(_upgradeScrollList.Count < 1) {
			_upgradeScrollList.isVisible = false;
		}
		
		//shop toggle button
		_storeToggleButton = new FButton("StoreToggleButton");		
		_storeButtonContainer = new FContainer();
		_storeButtonContainer.x = Futile.screen.width - _storeToggleButton.sprite.width / 2;
		_storeButtonContainer.y = tempSprite.height * kVisibleBuildingItems + _upgradeScrollList.GetVisibleHeight()  
		+ _storeToggleButton.sprite.height / 2;//adjust for list heights
		
		AddChild(_storeButtonContainer);

		_storeToggleButton.scaleY = -1;
		_storeToggleButton.SignalRelease += StoreToggleButton_HandleSignalRelease;
		_storeButtonContainer.AddChild(_storeToggleButton);
		
		//shop button tag
		_tagButton = new FSprite("StoreToggleButtonTag");
		_tagButton.x = _storeToggleButton.sprite.width * -0.3f;
		_tagButton.y = _storeToggleButton.sprite.height * 0.3f;
		_storeButtonContainer.AddChild(_tagButton);
		
		//badge count
		_storeBadgeCount = PlayerPrefs.GetInt("StoreBadgeCount");
		_tagButtonLabel = new FLabel(GameConfig.kFontName, _storeBadgeCount.ToString() );
		_tagButtonLabel.alignment = FLabelAlignment.Center;
		_tagButtonLabel.scale = 0.5f;
		_tagButtonLabel.x = _tagButton.x;
		_tagButtonLabel.y = _tagButton.y;
		_storeButtonContainer.AddChild(_tagButtonLabel);
		
		UpdateBadge();
		
		//due to the store background being made after the buildings, we need
		//to adjust its height after the building list is made. We also add our
		//first set of buildings and check unlocks here to create the scroll list items
		
		_storeBackground.y = _storeButtonContainer.y - _storeHeader.height / 2;
		
		//close now that we're initialised, and create our 1st 2 buildings
		ToggleStore(false);
		
		AddVisibleBuildingItems ();
		AddVisibleUpgradeItems();

		//we need to add all the purchased upgrades to the game
		for(int i = 1; i <= 11; i++) {
			for(int j = 1; j <= 4; j++) {
				AddPurchasedUpgrade(i, j, false);
			}
		}
		for(int i = 45; i <= 51; i++) {
			AddPurchasedUpgrade(0, i, false);
		}
		
		CheckUnlocks();
		
		//create our pointers, based on the amount of cursors owned
		_pointers = new List<FSprite>();
		
		int savedClickCount = 0;
		string store1ItemId = "StoreItem1";
		if(PlayerPrefs.HasKey(store1ItemId)) {
			savedClickCount = PlayerPrefs.GetInt( store1ItemId );
		}
		
		TweenChain pointerRotationTween = new TweenChain();
		pointerRotationTween.setIterations(-1, LoopType.RestartFromBeginning);
		pointerRotationTween.append(new Tween(_pointerContainer, 30, new TweenConfig().floatProp("rotation", -360)));
		pointerRotationTween.play();
		
		for(int i = 0; i < savedClickCount; i++) {
			AddPointer(true);
		}
		
		//create our ad camera/stage
		_adCameraHolder = new GameObject();
		_adCameraHolder.transform.parent = Futile.instance.camera.transform;
		_adCameraHolder.name = "Ad Camera";
    	_adCamera = _adCameraHolder.AddComponent<Camera>();
    	_adCamera.CopyFrom(Futile.instance.camera);
    	_adCamera.enabled = true;
		_adCamera.depth = _adCamera.depth + 1;
		_adCamera.clearFlags = CameraClearFlags.Depth;
		_adCamera.cullingMask = 1 << LayerMask.NameToLayer("Ad Layer");
		_adCamera.aspect = Futile.instance.camera.aspect;
		
		_adStage = new FStage("Ad Layer");
		_adStage.layer = LayerMask.NameToLayer("Ad Layer");
		Futile.AddStage(_adStage);
		
		//recalc our cookies ps
		PerSecondCalc ();
				
		_autosaveDelay = 0.0f;
		RequestBanner();

		_gameRunning = true;
		
		//init our quote feature
		DisplayQuote();
		
		//calculate cookies earned from offline time
		ProcessOfflineEarnings();
	}
	
	void PerSecondCalc ()
	{
		_cookieCountLabel.text = Util.FormatNumber(_cookieCount, 0);
		float perSecond = _cps * _cpsMultiplier + _clicksPerSecond;
		_cpsLabel.text = string.Format("per second: {1}", GameConfig.kCPS, Util.FormatNumber(perSecond, 1));
		
		CheckUnlocks ();
	}
	
	void CheckUnlocks ()
	{
		//iterate through buildings to see if enabled/unlocked
		//buildings
		for(int i = 0; i < _buildingScrollList.Count; i++) {
			
			BuildingItem buildingItem = (BuildingItem)_buildingScrollList.Items[i];
			
			if(_cookieCount >= buildingItem.Cost && buildingItem.Locked) {
				//finally unlock this baby
				string prefsKey = string.Format("StoreItem{0}Unlocked", i + 1);
				
				if(PlayerPrefs.GetInt(prefsKey) == 0) {
					buildingItem.Unlock();
					PlayerPrefs.SetInt(prefsKey, 1);

					//make the next building visible
					string nextVisibleKey = string.Format("StoreItem{0}Visible", _buildingScrollList.Count + 1);
					if(_buildingScrollList.Count + 1 < 12 && 
						PlayerPrefs.GetInt (nextVisibleKey) == 0) {

						PlayerPrefs.SetInt(nextVisibleKey, 1);
						PlayerPrefs.Save();
					}

					PlayerPrefs.Save();
				}
				
				//enable building for buying
				buildingItem.Enable();
				
				//add item to list
				AddVisibleBuildingItems();
			}
			else if(_cookieCount < buildingItem.Cost) {
				//disable building for buying
				buildingItem.Disable();
			}
		}
		
		//iterate through upgrades to see if enabled
		for(int i = 0; i < _upgradeScrollList.Count; i++) {
			UpgradeItem upgradeItem = (UpgradeItem)_upgradeScrollList.Items[i];
			
			if(upgradeItem.Locked && _cookieCount >= upgradeItem.Cost) {
				//unlock, enable for buying
				upgradeItem.Enable();
			}
			else if(upgradeItem.Locked == false && _cookieCount < upgradeItem.Cost) {
				//disable for buying
				upgradeItem.Disable();
			}
		}
	}

	void AddVisibleBuildingItems ()
	{		
		FSprite tempSprite = new FSprite("ShopItemBackgrounEdge");
		float listWidth = Futile.screen.width;
		float listHeight = tempSprite.height;
		
		string[] buildingImages = new string[]{ "Shop_Cursor", "Shop_Grandma", "Shop_Robot", "Shop_Farm", "Shop_Mine", 
			"Shop_Factory", "Shop_Lab", "Shop_Cloner", "Shop_Shipment", "Shop_Magnet","Shop_Reactor" };
		
		string[] buildingFriendlyNames = new string[]{ "Cursor", "Grandma", "Robot", "Farm", "Mine", 
			"Factory", "Lab", "Cloner", "Shipment", "Magnetizer","Reactor" };
		
		float[] buildingCosts = new float[]{ 15, 100, 500, 3000, 10000, 
			40000, 200000, 1667000, 123456789, 4000000000.0f, 75000000000.0f };
			
		float[] buildingCps = new float[]{ 0.1f, 0.5f, 4, 10, 40, 
			100, 400, 6700, 98765, 999999, 10000000};
		
		int initialItemCount = buildingImages.Length;
		for(int i = _buildingScrollList.Count; i < initialItemCount; i++) {
			
			if(PlayerPrefs.GetInt(string.Format("StoreItem{0}Visible", i + 1)) == 0) {
				break;
			}

			BuildingItem item = new BuildingItem(listWidth, listHeight, buildingImages[i], 
				buildingFriendlyNames[i], string.Format("StoreItem{0}", i + 1), buildingCps[i],
				buildingCosts[i], i + 1);
			_buildingScrollList.AddItem(item);
			
			if(PlayerPrefs.GetInt(string.Format("StoreItem{0}Unlocked", i + 1)) == 1) {
				item.Unlock();
			}
		}
	}
	
	void AddVisibleUpgradeItems ()
	{
		//we can add more than 2 at a time
		FSprite tempSprite = new FSprite("UpgradeBackground");
		
		float[] upgradeQuantity = new float[]{ 1,  1, 10, 50  };
		
		float[] upgradeCosts = new float[]{ 100, 400, 10000, 50000, //building 0, cost per upgrade
										    1000, 10000, 100000, 5000000, //building 1 
										    5000, 50000, 500000, 25000000, //building 2
										    30000, 300000, 3000000, 150000000, //building 3
										    100000, 1000000, 10000000, 500000000, //building 4
										    400000, 4000000, 40000000, 2000000000, //building 5
										    2000000, 20000000, 200000000, 10000000000, //building 6
										    16777770, 167777700, 1677777000, 83333300000, //building 7
										    1234567890.0f, 9876543210.0f, 98765454321.0f, 1234567890123, //building 8
										    40000000000.0f, 400000000000.0f, 4000000000000.0f, 200000000000000.0f, //building 9
										    750000000000.0f, 7500000000000.0f, 75000000000000.0f, 3750000000000000.0f, //building 10
		};
		
		string[] upgradeText = new string[]{ "Taps gains +1 _COOKIE_ per tap. Cursors gain +0.1 base _CPS_.", 
											 "Taps and cursors are twice as efficient.", 
											 "Taps and cursors are twice as efficient.",
											 "Taps and cursors gain +0.1 _COOKIES_ for each non-cursor object owned.",
			
											 "Grandmas gain +0.3 base _CPS_.", 
											 "Grandmas are twice as efficient.", 
											 "Grandmas are twice as efficient.",
											 "Grandmas are twice as efficient.",
			
											 "Robots gain +1 base _CPS_.", 
											 "Robots are twice as efficient.", 
											 "Robots are twice as efficient.",
											 "Robots are twice as efficient.",
			
											 "Farms gain +4 base _CPS_.", 
											 "Farms are twice as efficient.", 
											 "Farms are twice as efficient.",
											 "Farms are twice as efficient.",
										
											 "Mines gain +10 base _CPS_.", 
											 "Mines are twice as efficient.", 
											 "Mines are twice as efficient.",
											 "Mines are twice as efficient.",

											 "Factories gain +30 base _CPS_.", 
											 "Factories are twice as efficient.", 
											 "Factories are twice as efficient.",
											 "Factories are twice as efficient.",

											 "Labs gain +100 base _CPS_.", 
											 "Labs are twice as efficient.", 
											 "Labs are twice as efficient.",
											 "Labs are twice as efficient.",
			
											 "Cloners gain +1,677 base _CPS_.", 
											 "Cloners are twice as efficient.", 
											 "Cloners are twice as efficient.",
											 "Cloners are twice as efficient.",
			
											 "Shipments gain +9,876 base _CPS_.", 
											 "Shipments are twice as efficient.", 
											 "Shipments are twice as efficient.",
											 "Shipments are twice as efficient.",
			
											 "Magnets gain +99,999 base _CPS_.", 
											 "Magnets are twice as efficient.", 
											 "Magnets are twice as efficient.",
											 "Magnets are twice as efficient.",
			
											 "Reactors gain +1,000,000 base _CPS_.", 
											 "Reactors are twice as efficient.", 
											 "Reactors are twice as efficient.",
											 "Reactors are twice as efficient."
		};
		
		for(int i = 0; i < _buildingScrollList.Items.Count; i++) {
			
			BuildingItem buildingItem = (BuildingItem)_buildingScrollList.Items[i];
			
			for(int j = 0; j < upgradeQuantity.Length; j++) {
				
				//calc the index by iterating the building number (i) and adding the upgrade number (j)
				int upgradeIndex = j + i * 4 + 1;
				
				string upgradeUnlockedId = buildingItem.Id + "Upgrade" + (j + 1) + "Unlocked";
				string upgradePurchasedId = buildingItem.Id + "Upgrade" + (j + 1) + "Purchased";
				
				//check unlock state
				if(PlayerPrefs.GetInt(upgradeUnlockedId) == 0 && buildingItem.Quantity >= upgradeQuantity[j]) {
					PlayerPrefs.SetInt(upgradeUnlockedId, 1);
					PlayerPrefs.Save();
					
					_storeBadgeCount++;
					UpdateBadge();
				}
				
				//can this be purchased, and also not already purchased?
				if(	PlayerPrefs.GetInt(upgradeUnlockedId) == 1 && 
					PlayerPrefs.GetInt(upgradePurchasedId) == 0 ) {
					//already added?
					bool found = false;
					for(int k = 0; k < _upgradeScrollList.Count; k++) {
						
						UpgradeItem upgradeItem = (UpgradeItem)_upgradeScrollList.Items[k];
						
						if(upgradeItem.Id == upgradeIndex) {
							found = true;
							break;
						}
					}
					
					if(!found) {
						UpgradeItem item = new UpgradeItem(tempSprite.height, tempSprite.height, 
							string.Format("Upgrade{0}", upgradeIndex), upgradeIndex, 
							upgradeText[upgradeIndex - 1].Replace("_COOKIE_", GameConfig.kTypeSingular).Replace("_CPS_", GameConfig.kCPS),
							upgradeCosts[upgradeIndex - 1], upgradePurchasedId, i, j);
							
						_upgradeScrollList.AddItem(item);
						
						if(_cookieCount >= item.Cost) {
							item.Enable();
						}
					}
				}
			}
		}
		
		float[] extraUpgradeCosts = new float[]{ 100000000, 1000000000, 100000000000, //extra upgrades
										     100000, 2000000, 100000000, 1000000000 
		};
		
		string[] extraUpgradeText = new string[]{ "_UCOOKIE_ production multiplier +5%.", "_UCOOKIE_ production multiplier +5%.", 
											  "_UCOOKIE_ production multiplier +10%.",
			
											  "Earn _COOKIE_ when the app is closed (5% of your total _CPS_).",
											  "Earn _COOKIE_ when the app is closed (5% of your total _CPS_).",
											  "Earn _COOKIE_ when the app is closed (5% of your total _CPS_).",
											  "Earn _COOKIE_ when the app is closed (10% of your total _CPS_).",
		};
		
		//extra upgrades
		//Index 1: 45 - 51
		for(int i = 0; i < extraUpgradeCosts.Length; i++) {
		
			int upgradeIndex = 45 + i; //45
			
			string upgradeUnlockedId = string.Format("StoreItem0Upgrade{0}Unlocked", i + 1);
			string upgradePurchasedId = string.Format("StoreItem0Upgrade{0}Purchased", i + 1);
						
			//has this been unlocked and not yet purchased?
			if(PlayerPrefs.GetInt(upgradeUnlockedId) == 1 &&
			   PlayerPrefs.GetInt(upgradePurchasedId) == 0) {
				
				//already added?
				bool found = false;
				for(int j = 0; j < _upgradeScrollList.Count; j++) {
					
					UpgradeItem upgradeItem = (UpgradeItem)_upgradeScrollList.Items[j];
					
					if(upgradeItem.Id == upgradeIndex) {
						found = true;
						break;
					}
				}
				
				if(!found) {
					UpgradeItem item = new UpgradeItem(tempSprite.height, tempSprite.height, string.Format("Upgrade{0}", upgradeIndex), 
						upgradeIndex, 
						extraUpgradeText[i].Replace("_COOKIE_", GameConfig.kTypeSingular).Replace("_UCOOKIE_", GameConfig.kTypeSingularUppercase).Replace("_CPS_", GameConfig.kCPS),
						extraUpgradeCosts[i], upgradePurchasedId, -1, i);
					_upgradeScrollList.AddItem(item);
					
					if(_cookieCount >= item.Cost) {
						item.Enable();
					}
				}
			}
		}
		
		//sort horizontal scroll list non descending order
		if(_upgradeScrollList.Count > 1) {
			float initialUpgradeItemX = _upgradeScrollList.Items[0].x;
			
			_upgradeScrollList.Items.Sort(delegate(FScrollListItem a, FScrollListItem b) {
				
				UpgradeItem upgradeA = (UpgradeItem)a;
				UpgradeItem upgradeB = (UpgradeItem)b;
				
				if(upgradeA.Cost < upgradeB.Cost) {
					return -1;
				}
				else if(upgradeA.Cost == upgradeB.Cost) {
					if(upgradeA.Id < upgradeB.Id) {
						return -1;
					}
					return 0;
				}
				
				return 1;
			});
			
			float itemWidth = _upgradeScrollList.ItemSize;
			foreach(UpgradeItem item in _upgradeScrollList.Items) {
				item.x = initialUpgradeItemX;
				initialUpgradeItemX += itemWidth;
			}
		}
		
		if(!_upgradeScrollList.isVisible && _upgradeScrollList.Items.Count > 0) {
			_upgradeScrollList.isVisible = true;
			
			//modify shop toggle button's height also
			if(_storeOpen) {
				_storeButtonContainer.y += _upgradeScrollList.GetVisibleHeight();
				_storeBackground.y = _storeButtonContainer.y - _storeHeader.height / 2;
			}
			else {
				_upgradeScrollList.y -= _upgradeScrollList.GetVisibleHeight();
				_buildingScrollList.y -= _upgradeScrollList.GetVisibleHeight();
			}
		}
	}
	
	void DisplayUpgradePurchaseConfirmation (UpgradeItem upgradeItem)
	{
		//limit dialog
		if(_confirmationDialog != null) {
			return;
		}
	
		_currentUpgradeItem = upgradeItem;
		
		_confirmationDialog = new FContainer();
		_adStage.AddChild(_confirmationDialog);
		
		FButton defaultDismissButton = new FButton("WhiteSquare");
		defaultDismissButton.alpha = 0;
		defaultDismissButton.x = Futile.screen.halfWidth;
		defaultDismissButton.y = 0;
		defaultDismissButton.sprite.width = Futile.screen.width;
		defaultDismissButton.sprite.height = Futile.screen.height;
		defaultDismissButton.SignalRelease += ConfirmDefaultDismiss_HandleSignalRelease;
		_confirmationDialog.AddChild(defaultDismissButton);
		
		float dialogWidth = Futile.screen.width * 0.95f;
		float dialogHeight = dialogWidth / 2;
		
		FSprite corner = new FSprite("DialogCorner");
		
		FSprite middle = new FSprite("DialogMiddle");
		middle.x = Futile.screen.halfWidth;
		middle.y = middle.height / 2;
		middle.width = dialogWidth - corner.width * 2;
		middle.height = dialogHeight;
		_confirmationDialog.AddChild(middle);
		
		corner.x = middle.x - middle.width / 2 - corner.width / 2;
		corner.y = middle.y + middle.height / 2 + corner.height / 2;
		_confirmationDialog.AddChild(corner);
		
		FSprite cornerFlippedV = new FSprite("DialogCorner");
		cornerFlippedV.x = middle.x - middle.width / 2 - corner.width / 2;
		cornerFlippedV.y = middle.y - middle.height / 2 - corner.height / 2;
		cornerFlippedV.scaleY = -1;
		_confirmationDialog.AddChild(cornerFlippedV);
		
		FSprite cornerFlippedHV = new FSprite("DialogCorner");
		cornerFlippedHV.x = middle.x + middle.width / 2 + corner.width / 2;
		cornerFlippedHV.y = middle.y - middle.height / 2 - corner.height / 2;
		cornerFlippedHV.scaleX = -1;
		cornerFlippedHV.scaleY = -1;
		_confirmationDialog.AddChild(cornerFlippedHV);
		
		FSprite cornerFlippedH = new FSprite("DialogCorner");
		cornerFlippedH.x = middle.x + middle.width / 2 + corner.width / 2;
		cornerFlippedH.y = middle.y + middle.height / 2 + corner.height / 2;
		cornerFlippedH.scaleX = -1;
		_confirmationDialog.AddChild(cornerFlippedH);
		
		//vertical/side blocks
		FSprite middleCornerFlippedV = new FSprite("DialogMiddle");
		middleCornerFlippedV.x = middle.x;
		middleCornerFlippedV.y = corner.y;
		middleCornerFlippedV.width = middle.width;
		middleCornerFlippedV.height = corner.height;
		_confirmationDialog.AddChild(middleCornerFlippedV);
		
		FSprite middleCornerFlippedVH = new FSprite("DialogMiddle");
		middleCornerFlippedVH.x = middle.x;
		middleCornerFlippedVH.y = cornerFlippedV.y;
		middleCornerFlippedVH.width = middle.width;
		middleCornerFlippedVH.height = cornerFlippedV.height;
		_confirmationDialog.AddChild(middleCornerFlippedVH);
		
		//horizontal vertical
		FSprite middleCornerFlippedH = new FSprite("DialogMiddle");
		middleCornerFlippedH.x = corner.x;
		middleCornerFlippedH.y = middle.y;
		middleCornerFlippedH.width = corner.width;
		middleCornerFlippedH.height = middle.height;
		_confirmationDialog.AddChild(middleCornerFlippedH);
		
		FSprite middleCornerFlippedHV = new FSprite("DialogMiddle");
		middleCornerFlippedHV.x = cornerFlippedH.x;
		middleCornerFlippedHV.y = middle.y;
		middleCornerFlippedHV.width = cornerFlippedH.width;
		middleCornerFlippedHV.height = middle.height;
		_confirmationDialog.AddChild(middleCornerFlippedHV);
		
		//content
		FLabel textTitle = new FLabel(GameConfig.kFontName, "Purchase Upgrade?");
		textTitle.scale = 0.8f;
		textTitle.x = Futile.screen.halfWidth;
		textTitle.y = middle.y + dialogHeight / 2 - textTitle.textRect.height / 2;
		textTitle.color = Color.black;
		_confirmationDialog.AddChild(textTitle);
		
		string upgradeText = _currentUpgradeItem.Description;
		FLabel upgradeTextLabel = new FLabel(GameConfig.kFontName, FDialog.WordWrap (upgradeText, 40));
		upgradeTextLabel.scale = 0.6f;
		upgradeTextLabel.x = Futile.screen.halfWidth;
		upgradeTextLabel.y = middle.y + upgradeTextLabel.textRect.height / 4;
		upgradeTextLabel.color = Color.black;
		_confirmationDialog.AddChild(upgradeTextLabel);
		
		FSprite cookieSprite = new FSprite("CookieSmall");
		cookieSprite.scale = 0.55f;
		_confirmationDialog.AddChild(cookieSprite);
		
		FLabel cookieCostLabel = new FLabel(GameConfig.kFontName, string.Format("{0}", Util.FormatNumber(_currentUpgradeItem.Cost, 0)));
		cookieCostLabel.color = Color.black;
		cookieCostLabel.alignment = FLabelAlignment.Center;
		cookieCostLabel.scale = 0.55f;
		cookieCostLabel.x = middle.x;
		cookieCostLabel.y = upgradeTextLabel.y - upgradeTextLabel.textRect.height * 0.75f;
		_confirmationDialog.AddChild(cookieCostLabel);
		
		//position based on text width/label
		cookieSprite.x = cookieCostLabel.x - cookieCostLabel.textRect.width / 2 - cookieSprite.width / 2;
		cookieSprite.y = cookieCostLabel.y;

		FButton priceButtonBlock = new FButton("WhiteSquare");
		priceButtonBlock.alpha = 0;
		priceButtonBlock.x = middle.x;
		priceButtonBlock.y = middle.y;
		priceButtonBlock.sprite.width = dialogWidth;
		priceButtonBlock.sprite.height = dialogHeight;
		_confirmationDialog.AddChild(priceButtonBlock);
		
		FButton closeButton = new FButton("CloseButton");
		closeButton.x = cornerFlippedH.x - closeButton.sprite.width / 4;
		closeButton.y = cornerFlippedH.y - closeButton.sprite.height / 4;
		closeButton.SignalRelease += ConfirmCloseButton_HandleSignalRelease;
		_confirmationDialog.AddChild(closeButton);
		
		if(closeButton.x + closeButton.sprite.width / 2 > Futile.screen.width) {
			closeButton.x = Futile.screen.width - closeButton.sprite.width / 2;
		}
		
		FButton purchaseButton = new FButton("OkButton", "OkButton");
		purchaseButton.x = middle.x + middle.width / 2 - purchaseButton.sprite.height * 0.5f;
		purchaseButton.y = middle.y - middle.height / 2 + purchaseButton.sprite.height / 2;
		purchaseButton.SignalRelease += PurchaseUpgrade_HandleSignalRelease;
		_confirmationDialog.AddChild(purchaseButton);
		
		//animate
		_confirmationDialog.y = Futile.screen.height + dialogWidth / 2;
		Go.to(_confirmationDialog, 0.35f, new TweenConfig().floatProp("y", 
			Futile.screen.halfHeight + dialogWidth / 2 / 2));
	}

	void AddPurchasedUpgrade (int buildingId, int upgradeId, bool updateCPS = false)
	{		
		string upgradePurchasedKey = string.Format("StoreItem{0}Upgrade{1}Purchased", buildingId, upgradeId);
		if(PlayerPrefs.GetInt(upgradePurchasedKey) == 1) {
			
			//closed app
			if(buildingId == 0) {
				if(updateCPS) {
					float amount = 0;
					switch(upgradeId) {
						case 1:
						case 2:
							amount = 0.05f;
							_cpsMultiplier += amount;
							PlayerPrefs.SetFloat("CPSMultiplier", _cpsMultiplier);
							break;
						case 3:
							amount = 0.1f;
							_cpsMultiplier += amount;
							PlayerPrefs.SetFloat("CPSMultiplier", _cpsMultiplier);
							break;
						case 4:
						case 5:
						case 6:
							_offlineCPSMultiplier += 0.05f;
							PlayerPrefs.SetFloat("OfflineCPSMultiplier", _offlineCPSMultiplier);
							break;
						case 7:
							_offlineCPSMultiplier += 0.1f;
							PlayerPrefs.SetFloat("OfflineCPSMultiplier", _offlineCPSMultiplier);
							break;
					}
					
					PlayerPrefs.Save();
				}
			}
			else {				
				BuildingItem buildingItem = (BuildingItem)_buildingScrollList.Items[buildingId - 1];
				float amount = 0;
				int upgradeIndex = (buildingId - 1) * 4 + upgradeId;
				switch(upgradeIndex) {
					//cursor upgrade1-4
					case 1:
						if(updateCPS) {
							_clickValue += 1;
							PlayerPrefs.SetFloat("ClickValue", _clickValue);
						}
						amount = 0.1f;
					break;
						
					case 2:
					case 3:
						if(updateCPS) {
							_clickValue += _clickValue;
							PlayerPrefs.SetFloat("ClickValue", _clickValue);
						}
						amount = buildingItem.CPS;
					break;
					
					case 4:
						if(_buildingScrollList.Items.Count > 1) {
							int qty = 0;
							//count non-cursor objects, cursor is the first building
							for(int i = 1; i < _buildingScrollList.Items.Count; i++) {
								BuildingItem tempBuildingItem = (BuildingItem)_buildingScrollList.Items[i];
								qty += tempBuildingItem.Quantity;
							}
							
							if(updateCPS) {
								_clickValue += (0.1f * qty);
								PlayerPrefs.SetFloat("ClickValue", _clickValue);
							}
							amount = 0.1f * qty;
						}
					break;
					
					//grandma upgrade1-4
					case 5:
						amount = 0.3f;
					break;
					
					case 6:
					case 7:
					case 8:
					case 10:
					case 11:
					case 12:
					case 14:
					case 15:
					case 16:
					case 18:
					case 19:
					case 20:
					case 22:
					case 23:
					case 24:
					case 26:
					case 27:
					case 28:
					case 30:
					case 31:
					case 32:
					case 34:
					case 35:
					case 36:
					case 38:
					case 39:
					case 40:
					case 42:
					case 43:
					case 44:
						amount = buildingItem.CPS;
					break;
					
					case 9:
						amount = 1;
					break;
					
					case 13:
						amount = 4;
					break;
					
					case 17:
						amount = 10;
					break;
					
					case 21:
						amount = 30;
					break;
					
					case 25:
						amount = 100;
					break;
					
					case 29:
						amount = 1677;
					break;
					
					case 33:
						amount = 9876;
					break;
					
					case 37:
						amount = 99999;
					break;
					
					case 41:
						amount = 1000000;
					break;
				}
				
				buildingItem.CPS = buildingItem.CPS + amount;
				
				if(updateCPS) {
					_cps += buildingItem.Quantity * amount;
					PlayerPrefs.SetFloat("CPS", _cps);
					
					SaveState(true);
				}
			}
		}
	}
	
	void PurchaseUpgrade_HandleSignalRelease (FButton button)
	{
		if(_currentUpgradeItem != null && _cookieCount >= _currentUpgradeItem.Cost) {
			_cookieCount -= _currentUpgradeItem.Cost;
			_cookieCountLabel.text = Util.FormatNumber(_cookieCount, 0);

			PlayerPrefs.SetFloat("Cookies", _cookieCount);			
			PlayerPrefs.SetInt(_currentUpgradeItem.UpgradePurchasedId, 1);		
			PlayerPrefs.Save();	
			
			//now update the cps
			if(_currentUpgradeItem.BuildingIndex > -1) {
				AddPurchasedUpgrade(_currentUpgradeItem.BuildingIndex + 1, _currentUpgradeItem.UpgradeIndex + 1, true);
			}
			else {
				AddPurchasedUpgrade(0, _currentUpgradeItem.UpgradeIndex + 1, true);
			}

			_upgradeScrollList.RemoveItem(_currentUpgradeItem);
			
			//update store height if upgrade container was just removed
			//because there are no more upgrades
			if(_upgradeScrollList.Count < 1 && _storeOpen) {
				_upgradeScrollList.isVisible = false;
				
				//modify shop toggle button's height also
				float tempStoreButtonHeight = _storeButtonContainer.y - _upgradeScrollList.GetHeight();
				float tempStoreTextHeight = _storeBackground.y - _upgradeScrollList.GetHeight();
				
				//animate store button and background
				Go.to(_storeButtonContainer, kStoreToggleDuration / 2, new TweenConfig().floatProp("y", 
					tempStoreButtonHeight));
				Go.to(_storeBackground, kStoreToggleDuration / 2, new TweenConfig().floatProp("y", 
					tempStoreTextHeight));
			}
				
			CloseConfirmDialog();
		}
	}
	
	void ConfirmDefaultDismiss_HandleSignalRelease (FButton button)
	{		
		CloseConfirmDialog();
	}
	
	
	void CloseConfirmDialog ()
	{
		if(_confirmationDialog != null && _currentUpgradeItem != null) {
			float dialogEndHeight = Futile.screen.height + Futile.screen.width * 0.95f / 2;
			
			//animate confirmation dialog
			Go.to(_confirmationDialog, 0.35f, new TweenConfig().floatProp("y", 
				dialogEndHeight).onComplete(FinishedClosingConfirmDialog));
		}
		
		//clear current item
		_currentUpgradeItem = null;
	}
	
	void FinishedClosingConfirmDialog (AbstractTween tween)
	{
		//remove confirmation dialog from view
		_adStage.RemoveChild(_confirmationDialog);
		_confirmationDialog = null;
	}
	
	void ConfirmCloseButton_HandleSignalRelease (FButton button)
	{
		CloseConfirmDialog();
	}

	void MoreButton_HandleSignalRelease (FButton button)
	{
		if(_moreApps != null) {
			return;	
		}
		
		_moreApps = new FContainer();
		_adStage.AddChild(_moreApps);
		
		FButton defaultDismissButton = new FButton("WhiteSquare");
		defaultDismissButton.alpha = 0;
		defaultDismissButton.x = Futile.screen.halfWidth;
		defaultDismissButton.y = 0;
		defaultDismissButton.sprite.width = Futile.screen.width;
		defaultDismissButton.sprite.height = Futile.screen.height;
		defaultDismissButton.SignalRelease += MoreAppsDefaultDismiss_HandleSignalRelease;
		_moreApps.AddChild(defaultDismissButton);
		
		float dialogWidth = Futile.screen.width * 0.95f;
		float dialogHeight = dialogWidth;
		
		FSprite corner = new FSprite("DialogCorner");
		
		FSprite middle = new FSprite("DialogMiddle");
		middle.x = Futile.screen.halfWidth;
		middle.y = middle.height / 2;
		middle.width = dialogWidth - corner.width * 2;
		middle.height = middle.width;
		_moreApps.AddChild(middle);
		
		corner.x = middle.x - middle.width / 2 - corner.width / 2;
		corner.y = middle.y + middle.height / 2 + corner.height / 2;
		_moreApps.AddChild(corner);
		
		FSprite cornerFlippedV = new FSprite("DialogCorner");
		cornerFlippedV.x = middle.x - middle.width / 2 - corner.width / 2;
		cornerFlippedV.y = middle.y - middle.height / 2 - corner.height / 2;
		cornerFlippedV.scaleY = -1;
		_moreApps.AddChild(cornerFlippedV);
		
		FSprite cornerFlippedHV = new FSprite("DialogCorner");
		cornerFlippedHV.x = middle.x + middle.width / 2 + corner.width / 2;
		cornerFlippedHV.y = middle.y - middle.height / 2 - corner.height / 2;
		cornerFlippedHV.scaleX = -1;
		cornerFlippedHV.scaleY = -1;
		_moreApps.AddChild(cornerFlippedHV);
		
		FSprite cornerFlippedH = new FSprite("DialogCorner");
		cornerFlippedH.x = middle.x + middle.width / 2 + corner.width / 2;
		cornerFlippedH.y = middle.y + middle.height / 2 + corner.height / 2;
		cornerFlippedH.scaleX = -1;
		_moreApps.AddChild(cornerFlippedH);
		
		//vertical/side blocks
		FSprite middleCornerFlippedV = new FSprite("DialogMiddle");
		middleCornerFlippedV.x = middle.x;
		middleCornerFlippedV.y = corner.y;
		middleCornerFlippedV.width = middle.width;
		middleCornerFlippedV.height = corner.height;
		_moreApps.AddChild(middleCornerFlippedV);
		
		FSprite middleCornerFlippedVH = new FSprite("DialogMiddle");
		middleCornerFlippedVH.x = middle.x;
		middleCornerFlippedVH.y = cornerFlippedV.y;
		middleCornerFlippedVH.width = middle.width;
		middleCornerFlippedVH.height = cornerFlippedV.height;
		_moreApps.AddChild(middleCornerFlippedVH);
		
		//horizontal vertical
		FSprite middleCornerFlippedH = new FSprite("DialogMiddle");
		middleCornerFlippedH.x = corner.x;
		middleCornerFlippedH.y = middle.y;
		middleCornerFlippedH.width = corner.width;
		middleCornerFlippedH.height = middle.height;
		_moreApps.AddChild(middleCornerFlippedH);
		
		FSprite middleCornerFlippedHV = new FSprite("DialogMiddle");
		middleCornerFlippedHV.x = cornerFlippedH.x;
		middleCornerFlippedHV.y = middle.y;
		middleCornerFlippedHV.width = cornerFlippedH.width;
		middleCornerFlippedHV.height = middle.height;
		_moreApps.AddChild(middleCornerFlippedHV);
		
		//content
		FLabel textTitle = new FLabel(GameConfig.kFontName, "More Fun From Brightbyte Games");
		textTitle.scale = 0.8f;
		textTitle.x = Futile.screen.halfWidth;
		textTitle.y = middle.y + dialogHeight / 2 - textTitle.textRect.height / 2;
		textTitle.color = Color.black;
		_moreApps.AddChild(textTitle);
		
		FButton priceButtonBlock = new FButton("WhiteSquare");
		priceButtonBlock.alpha = 0;
		priceButtonBlock.x = middle.x;
		priceButtonBlock.y = middle.y;
		priceButtonBlock.sprite.width = dialogWidth;
		priceButtonBlock.sprite.height = dialogHeight;
		_moreApps.AddChild(priceButtonBlock);
		
		FButton closeButton = new FButton("CloseButton");
		closeButton.x = middle.x + dialogWidth / 2 - closeButton.sprite.width / 4;
		closeButton.y = middle.y + dialogHeight / 2 - closeButton.sprite.height / 4;
		closeButton.SignalRelease += NewAppCloseButton_HandleSignalRelease;
		_moreApps.AddChild(closeButton);
		
		if(closeButton.x + closeButton.sprite.width / 2 > Futile.screen.width) {
			closeButton.x = Futile.screen.width - closeButton.sprite.width / 2;
		}
		
		FButton appButton1 = new FButton("App1");
		
		float iconPadding = dialogWidth / 5.1f;
		float iconX = middle.x - dialogWidth / 2 + iconPadding - appButton1.sprite.width / 2;
		float startIconX = iconX;
		float iconY = textTitle.y - appButton1.sprite.height * 0.9f;
		
		string[] appImages = new string[] { "App2", "App3", "App5", "App6", "App7", "App8", 
			"App10" };
		
		for(int i = 0; i < appImages.Length; i++) {
			FButton appButton = new FButton(appImages[i]);
			appButton.data = i;
			appButton.x = iconX;
			appButton.y = iconY;
			appButton.SignalRelease += AppButton_HandleSignalRelease;
			_moreApps.AddChild(appButton);
			
			if((i + 1) % 5 == 0) {
				iconY -= appButton.sprite.height * 1.1f;
				iconX = startIconX;
			}
			else {
				iconX += iconPadding;
			}
		}
		
		
		
		//animate
		_moreApps.y = dialogWidth * -1;
		Go.to(_moreApps, 0.35f, new TweenConfig().floatProp("y", Futile.screen.halfHeight));
	}
	
	void MoreAppsDefaultDismiss_HandleSignalRelease (FButton button)
	{
		CloseNewAppDialog ();
	}
	
	void CloseNewAppDialog ()
	{
		if(_moreApps != null) {
			float dialogEndHeight = Futile.screen.width * 0.95f * -1;
			
			//animate our more dialog
			Go.to(_moreApps, 0.35f, new TweenConfig().floatProp("y", 
				dialogEndHeight).onComplete(FinishedClosingNewAppDialog));
		}
	}
	
	void FinishedClosingNewAppDialog (AbstractTween tween)
	{
		//remove more dialog from view
		_adStage.RemoveChild(_moreApps);
		_moreApps = null;
	}
	
	void NewAppCloseButton_HandleSignalRelease (FButton button)
	{
		CloseNewAppDialog ();
	}
	
	void AppButton_HandleSignalRelease (FButton button)
	{
		int appIndex = (int)button.data;
		
		string[] appIds = new string[] { "https://play.google.com/store/apps/details?id=com.weltania.amazingcandyadventure", 
			"https://play.google.com/store/apps/details?id=com.weltania.haymaker", 
			"https://play.google.com/store/apps/details?id=com.weltania.amazingescape", 
			"https://play.google.com/store/apps/details?id=com.weltania.commanderduck", 
			"https://play.google.com/store/apps/details?id=com.weltania.vikingtale", 
			"https://play.google.com/store/apps/details?id=com.weltania.bigheist", 
			"https://play.google.com/store/apps/details?id=com.weltania.flappytwirliebirds" 
		};
		
		Application.OpenURL(appIds[appIndex]);
	}
	
	void AddPointer (bool initial = false)
	{
		//anchorY lower = downpress
		//y = 0 rotating
		
		//how many pointers fill one circle
		int pointerMaxCount = 40;
				
		//40 2x, 40 4x, 40 6x etc
		int xCount = _pointers.Count / pointerMaxCount;
		
		FSprite pointer = new FSprite("Pointer");
		_pointerContainer.AddChild(pointer);
		_pointers.Add(pointer);
		
		//how wide should ours be?
		float cookieSpriteLength = 3.14f * _cookieButton.sprite.width;
		float kIdealPointerWidth = cookieSpriteLength / pointerMaxCount;
		float kScale = kIdealPointerWidth / pointer.width;
		pointer.scale = kScale;
		
		//keeping in step with our 360 diameter
		float kRotationPointerCount = 360 / pointerMaxCount;
		
		//have to subtract our (initial) loop back to the start otherwise
		//it will say 130, 129, 130, 130, 130 and that's when we click
		//btw order is 130, 129, 128, 130, 129, 128...
		int indexForLoop = _pointers.Count - xCount * pointerMaxCount - 1;
		
		//for those greater than pointerMaxCounts clicks
		//we offset them around the already filled circle
		float largerThanMaxCountOffset = xCount * (pointer.width / 4);
		pointer.rotation = kRotationPointerCount * indexForLoop + largerThanMaxCountOffset;
		
		float kPointerLength = (_cookieButton.sprite.width * 0.49f) / pointer.width;
		float kAnchorYExtend = kPointerLength + xCount * 0.75f;
		pointer.anchorY = kAnchorYExtend;
		
		//now animate the point down if initial, or the last index
		if(initial || indexForLoop == 0 || indexForLoop == pointerMaxCount / 2) {
			int delayLoopIndex = indexForLoop;
			if(delayLoopIndex >= pointerMaxCount / 2) {
				delayLoopIndex -= pointerMaxCount / 2;
			}

			float delay = delayLoopIndex * 0.5f + xCount * 1.5f;
						
			TweenChain tc = new TweenChain();
			tc.appendDelay(delay);
			tc.append(new Tween(pointer, 0.25f, new TweenConfig().floatProp("anchorY", kAnchorYExtend - 0.3f)));
			tc.append(new Tween(pointer, 0.25f, new TweenConfig().floatProp("anchorY", kAnchorYExtend).onComplete(PointerClickComplete)));
			tc.append(new Tween(pointer, 0.01f, new TweenConfig().floatProp("x", 0 )));
			
			tc.play();
		}
		//otherwise, if we're past the first (two), add the animation to the next starting pointer
		else {
			//point to the next sprite in our array, set
			_pointers[_pointers.Count - 2].data = pointer;
		}
	}
	
	void PointerClickComplete(AbstractTween tween)
	{
		FSprite pointer = (tween as Tween).target as FSprite;
		
		if(pointer.data != null) {
			FSprite nextPointer = pointer.data as FSprite;
			
			//point down the next sprite
			float nextPointerAnchor = nextPointer.anchorY;
			TweenChain tc = new TweenChain();
			tc.append(new Tween(nextPointer, 0.25f, new TweenConfig().floatProp("anchorY", nextPointerAnchor - 0.3f)));
			tc.append(new Tween(nextPointer, 0.25f, new TweenConfig().floatProp("anchorY", nextPointerAnchor).onComplete(PointerClickComplete)));
			tc.play();
			
			pointer.data = null;
		}
		
		float pointerAnchor = pointer.anchorY;
		TweenChain tc2 = new TweenChain();
		tc2.appendDelay(10);
		tc2.append(new Tween(pointer, 0.25f, new TweenConfig().floatProp("anchorY", pointerAnchor - 0.3f)));
		tc2.append(new Tween(pointer, 0.25f, new TweenConfig().floatProp("anchorY", pointerAnchor).onComplete(PointerClickComplete)));
		tc2.play();
	}
	
	void BuildingItemClicked (FScrollListItem item)
	{
		BuildingItem buildingItem = item as BuildingItem;
		
		RemoveTag ();
		
		if(_cookieCount >= buildingItem.Cost) {	
			_cookieCount -= buildingItem.Cost;
			_cookieCountLabel.text = Util.FormatNumber(_cookieCount, 0);
			
			//update our quantity
			int qty = PlayerPrefs.GetInt(buildingItem.Id);
			qty++;
			
			//update our cps
			_cps += buildingItem.CPS;
			
			//save
			PlayerPrefs.SetInt(buildingItem.Id, qty);
			PlayerPrefs.SetFloat("Cookies", _cookieCount);
			PlayerPrefs.SetFloat("CPS", _cps);
			PlayerPrefs.Save();
			
			//do a quick animation to say it got clicked
			buildingItem.PurchaseOne();
			
			//create a new eater of life
			if(buildingItem.Id == "StoreItem1") {
				AddPointer();
			}
			
			//update our cps
			PerSecondCalc();
			
			//update horizontal upgrades
			AddVisibleUpgradeItems();
			
			//cursor upgrade4 is purchased and also adds cps to cursors
			if(PlayerPrefs.GetInt("StoreItem1Upgrade4Purchased") == 1 && buildingItem.Index > 1) {
				
				BuildingItem cursorItem = (BuildingItem)_buildingScrollList.Items[0];
				float amount = 0.1f;
				
				_clickValue += amount;
				PlayerPrefs.SetFloat("ClickValue", _clickValue);
				
				cursorItem.CPS = cursorItem.CPS + amount;
				
				_cps += cursorItem.Quantity * amount;
				PlayerPrefs.SetFloat("CPS", _cps);
				
				SaveState(true);
			}
		}
	}
	
	void UpgradeItemClicked (FScrollListItem item)
	{
		RemoveTag ();
		
		UpgradeItem upgradeItem = item as UpgradeItem;
		DisplayUpgradePurchaseConfirmation (upgradeItem);
	}
	
	void HandleCookieButtonSignalPress (FButton button)
	{
		_cookieButton.scale = 0.98f;
	}
	
	void HandleCookieButtonSignalRelease (FButton button)
	{				
		//reduce back to full scale
		_cookieButton.scale = 1;
		
		FSoundManager.PlaySound("Click", 0.5f);
		
		//add a sucker label in its place then tween ease it away
		Vector2 clickLocalPos = button.GetLocalMousePosition();
		Vector2 clickGlobalPos = button.LocalToGlobal(clickLocalPos);
		FLabel textLabel = new FLabel(GameConfig.kFontName, string.Format("+{0}", Util.FormatNumber(_clickValue, 0) ));
		
		textLabel.alignment = FLabelAlignment.Center;
		textLabel.x = clickGlobalPos.x;
		textLabel.y = clickGlobalPos.y;
		AddChild(textLabel);
		
		float tweenY = textLabel.y + _cookieButton.sprite.height * 0.4f;
		Go.to(textLabel, 2.0f, new TweenConfig().floatProp("y", tweenY ).floatProp("alpha", 0).onComplete(ClickAwardCallback));
		
		_cookieCount += _clickValue;
		_lifetimeCookies += _clickValue;
		
		_clicksPerSecond += _clickValue;
		
		_cookieCountLabel.text = Util.FormatNumber(_cookieCount, 0);
		
		SaveState(false);
		CheckUnlocks();
	}
	
	void ClickAwardCallback (AbstractTween tween)
	{
		FLabel targetLabel = (tween as Tween).target as FLabel;
		RemoveChild(targetLabel);
	}
		
	protected void HandleResize (bool wasOrientationChange)
	{
	}

	protected void HandleUpdate ()
	{
		if(_gameRunning == false) {
			return;
		}
	
		_dt = Time.smoothDeltaTime;
		
		//update our cookies
		float cookieCountChange = _cps * _cpsMultiplier * _dt;
		_cookieCount += cookieCountChange;
		_lifetimeCookies += cookieCountChange;
		
		//text is updated locally, every 50ms
		_updateTextDelay += _dt;
		if(_updateTextDelay >= 0.05f) {
			_cookieCountLabel.text = Util.FormatNumber(_cookieCount, 0);
			_updateTextDelay = 0;
		}
		
		//iterate through ALL closed app/upgrades and see if any are unlocked
		float[] kCookieBonuses = {
			10000000 - 1,//11 	= 10,000,000
			100000000 - 1,//12	= 100,000,000
			1000000000 - 1,//13	= 1,000,000,000
			10000,//14	= 10,000
			50000,//15	= 50,000
			100000,//16	= 100,000
			1000000//17	= 1,000,000
		};
		
		for(int i = 1; i <= 7; i++) {//1 == 10 million cookies, 2 == 100 million. NOT 10 + 1 million
			if(_cookieCount >= kCookieBonuses[i - 1]) {
				string unlockPrefsKey = string.Format("StoreItem0Upgrade{0}Unlocked", i);
				if(PlayerPrefs.GetInt(unlockPrefsKey) == 0) {
					_storeBadgeCount++;
					UpdateBadge();
					
					PlayerPrefs.SetInt(unlockPrefsKey, 1);
					PlayerPrefs.Save();
					
					AddVisibleUpgradeItems();
				}
			}
		}
		
		//for every second, update our labels and checks
		_secondDelay += _dt;
		if(_secondDelay >= 1.0f) {	
			//do something every second
			PerSecondCalc();
			
			_secondDelay = 0.0f;
			_clicksPerSecond = 0.0f;
		}		
		
		//do we need to auto save?
		_autosaveDelay += _dt;
		if(_autosaveDelay >= GameConfig.kAutoSaveTime) {
			SaveState(true);
		}
		
		//see if we need to adjust our scroll list height
		if(_closing || _opening) {
			float sprHeight = 1.0f / Futile.screen.height * ((_upgradeScrollList.y - _upgradeScrollList.GetHeight() / 2) - _adHeight);
			
			if(_closing){
				//min height calc to make unity complain less
				if(sprHeight <= 0.00001f) {
					sprHeight = 0.00001f;
					_closing = false;
				}
			}
			else if(_opening) {
				//max height calc to ensure the height matched the original
				//as the float calc is slightly off and when laid over the scroll
				//stage, the background colour can be seen
				if(sprHeight >= _orgCameraHeight) {
					sprHeight = _orgCameraHeight;
					_opening = false;
				}
			}
			
			SetScissorRect(_scrollCamera, new Rect(_scrollCamera.rect.x, 
				_scrollCamera.rect.y, _scrollCamera.rect.width, sprHeight));
		}
		
		//update background cookies vertical positions
		for(int i = 0; i < kMaxBackgroundCookies; i++) {
			FSprite cookie = _backgroundCookies[i];
			
			//move cookie back to bottom of screen, so it appears infinite
			if(cookie.y < cookie.height * -1) {
				Vector2 pos = GetNewBackgroundCookiePos(cookie);
				cookie.x = pos.x;
				cookie.y = pos.y;
			}
			
			//move cookie vertically
			cookie.y -= (cookie.height * kBackgroundCookiesSpeed) * _dt;
		}
		
		//update play area cookie milk sprites positions
		float kMilkMovementPerSecond = 0.03f;
		
		for(int i = 0; i < _milk.Length; i++) {
			float fullSpriteWidth = _milk[i].width;
			_milk[i].x = _milk[i].x + (fullSpriteWidth * kMilkMovementPerSecond) * _dt;
		}
		
		for(int i = 0; i < _milk.Length; i++) {
			//repeat the milk
			if(_milk[i].x - _milk[i].width / 2 > Futile.screen.width) {
				_milk[i].x = _milk[_lastMilkIndex].x - _milk[i].width;
				_lastMilkIndex = i;
			}
		}
	}
	
	public override void OnEnter ()
	{
	}
	
	public override void Enabled (bool enabled)
	{
	}
	
	public static void SetScissorRect(Camera cam, Rect r)
	{
		if (r.x < 0)
		{
			r.width += r.x;
			r.x = 0;
		}
 
		if (r.y < 0)
		{
			r.height += r.y;
			r.y = 0;
		}
 
		r.width = Mathf.Min(1 - r.x, r.width);
		r.height = Mathf.Min(1 - r.y, r.height);
 
		cam.rect = new Rect(0, 0, 1, 1); // Reset camera rect so the full projection matrix is retrieved
		cam.ResetProjectionMatrix();
		Matrix4x4 cameraMatrix = cam.projectionMatrix;
 
		cam.rect = r;
 
		Matrix4x4 scaleMatrix = Matrix4x4.TRS(new Vector3(1 / r.width - 1, 1 / r.height - 1, 0), 
			Quaternion.identity, new Vector3(1 / r.width, 1 / r.height, 1));
		Matrix4x4 offsetMatrix = Matrix4x4.TRS(
			new Vector3(-r.x * 2 / r.width,
			-r.y * 2 / r.height, 
			0), Quaternion.identity, Vector3.one);
 
		cam.projectionMatrix = offsetMatrix * scaleMatrix * cameraMatrix;
	}
	
	public void SaveState (bool saveChanges)
	{
		//save our data so far
		PlayerPrefs.SetFloat("Cookies", _cookieCount);
		PlayerPrefs.SetFloat("CookiesLifetime", _lifetimeCookies);
		if(saveChanges) {
			_autosaveDelay = 0;
			if(_lifetimeCookies > _lifetimeCookiesPrevious) {
				_lifetimeCookiesPrevious = _lifetimeCookies;
				PlayerPrefs.Save();
			}
		}
	}
	
	void StoreToggleButton_HandleSignalRelease (FButton button)
	{
		ToggleStore(true);
	}
	
	void ToggleStore (bool animated)
	{
		float moveHeight = _buildingScrollList.GetVisibleHeight() + _upgradeScrollList.GetVisibleHeight();
		
		//closing? 
		if(_storeOpen) {
			_storeOpen = false;
			_storeToggleButton.scaleY = 1;
			_closing = true;
			moveHeight = moveHeight * -1;
		}
		//otherwise open
		else {
			RemoveTag ();
			
			_storeOpen = true;
			_opening = true;
			_storeToggleButton.scaleY = -1;
		}
		
		float tempScrollListHeight = _buildingScrollList.y + moveHeight;
		float tempUScrollListHeight = _upgradeScrollList.y + moveHeight;
		float tempStoreButtonHeight = _storeButtonContainer.y + moveHeight;
		float tempStoreTextHeight = _storeBackground.y + moveHeight;
		
		//animated by default, disable for init of some screens
		if(animated) {
			Go.to(_buildingScrollList, kStoreToggleDuration, new TweenConfig().floatProp("y", 
				tempScrollListHeight));
			Go.to(_upgradeScrollList, kStoreToggleDuration, new TweenConfig().floatProp("y", 
				tempUScrollListHeight));
			Go.to(_storeButtonContainer, kStoreToggleDuration, new TweenConfig().floatProp("y", 
				tempStoreButtonHeight));
			Go.to(_storeBackground, kStoreToggleDuration, new TweenConfig().floatProp("y", 
				tempStoreTextHeight));
		}
		else {
			_buildingScrollList.y = tempScrollListHeight;
			_upgradeScrollList.y = tempUScrollListHeight;
			_storeButtonContainer.y = tempStoreButtonHeight;
			_storeBackground.y = tempStoreTextHeight;
			
			
			float sprHeight = 1.0f / Futile.screen.height * (_upgradeScrollList.y - _upgradeScrollList.GetHeight() / 2);
			
			if(_closing){
				sprHeight = 0.00001f;
				_closing = false;
			}
			else if(_opening) {
				sprHeight = _orgCameraHeight;
				_opening = false;
			}
			
			SetScissorRect(_scrollCamera, new Rect(_scrollCamera.rect.x, 
				_scrollCamera.rect.y, _scrollCamera.rect.width, sprHeight));
		}
	}
	
	void RequestBanner ()
	{
		#if UNITY_ANDROID
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
        #elif UNITY_IPHONE
        string adUnitId = "ca-app-pub-0000000000000000/1111111111";
        #else
        string adUnitId = "unexpected_platform";
        #endif
		
		BannerView bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		bannerView.AdLoaded += BannerView_HandleAdLoaded;
		
		AdRequest adRequest = new AdRequest.Builder().Build();
		bannerView.LoadAd(adRequest);
	}
	
	void BannerView_HandleAdLoaded (object sender, EventArgs e)
	{
		if(!_resizedForAd) {
			_adHeight = 50;
			
			if(NaturalOrientation.isTablet()) {
				_adHeight = 90;
			}
			
			//add a block at the bottom to cover the app banner
			FSprite background = new FSprite("WhiteSquare");
			background.width = Futile.screen.width;
			background.height = _adHeight;
			background.x = Futile.screen.halfWidth;
			background.y = background.height / 2;
			background.color = Color.black;
			_adStage.AddChild(background);
			
			//shift the storebackground up
			_storeBackground.y = _storeBackground.y + _adHeight;
			_storeButtonContainer.y = _storeButtonContainer.y + _adHeight;
			
			_buildingScrollList.y = _buildingScrollList.y + _adHeight;
			_upgradeScrollList.y = _upgradeScrollList.y + _adHeight;
			
			float sprHeight = 1.0f / Futile.screen.height * _adHeight;
			SetScissorRect(_scrollCamera, new Rect(_scrollCamera.rect.x, 
				_scrollCamera.rect.y + sprHeight, _scrollCamera.rect.width, _scrollCamera.rect.height));
			
			_resizedForAd = true; //so we don't shift it up again for subsequent loads
		}
	}
	
	void RemoveTag ()
	{
		_storeBadgeCount = 0;
		UpdateBadge();
	}
	
	void ScrollListTouched ()
	{
		RemoveTag();
	}
	
	void DisplayQuote (AbstractTween tween = null)
	{
		if(_currentQuote >= GameConfig.kQuotes.Length) {
			_currentQuote = 0;
		}
		
		//create a quote object
		if(_quote == null) {
			_quote = new FLabel(GameConfig.kFontName, string.Empty);
			_quote.alignment = FLabelAlignment.Left;
			_quote.scale = 0.7f;
			AddChild(_quote);
		}
		
		//set next quote in queue and re-add to screen
		_quote.text = GameConfig.kQuotes[_currentQuote++];
		_quote.x = Futile.screen.width;
		_quote.y = _cpsLabel.y - _cpsLabel.textRect.height / 2 - _quote.textRect.height / 6;
		
		TweenChain tc = new TweenChain();
		
		tc.appendDelay(4);
		
		//scroll left at 25 pixels per second
		tc.append(new Tween(_quote, _quote.textRect.width * 0.04f, 
			new TweenConfig().floatProp("x", _quote.textRect.width * -1).onComplete(DisplayQuote)));
		tc.play();
	}
	
	public void ProcessOfflineEarnings ()
	{
		//should we?
		if(PlayerPrefs.HasKey (GameConfig.kLastClosedApp)) {
			string dateAsTicks = PlayerPrefs.GetString (GameConfig.kLastClosedApp);
			if(!string.IsNullOrEmpty (dateAsTicks)) {
				//calculate time in seconds offline
				DateTime lastTimeClosed = new DateTime (Int64.Parse(dateAsTicks));
				double totalSecondsSinceLastOnline = (DateTime.Now.Subtract (lastTimeClosed)).TotalSeconds;
				
				//cookies earned
				double totalCookiesEarnedOfflineTime = _cps * _cpsMultiplier * totalSecondsSinceLastOnline * _offlineCPSMultiplier;
				_cookieCount += (float)totalCookiesEarnedOfflineTime;
				_lifetimeCookies += (float)totalCookiesEarnedOfflineTime;
				_cookieCountLabel.text = Util.FormatNumber(_cookieCount, 0);
				PlayerPrefs.SetFloat ("Cookies", _cookieCount);
				PlayerPrefs.SetFloat ("CookiesLifetime", _lifetimeCookies);
				
				//reset it so we don't accidentally count the time more than once
				PlayerPrefs.DeleteKey(GameConfig.kLastClosedApp);
				PlayerPrefs.Save ();
				
				if(totalCookiesEarnedOfflineTime > 0) {
					//add offline earnings dialog
					if(_offlineDialog != null) {
						_adStage.RemoveChild(_offlineDialog);
						_offlineDialog = null;
					}
					_offlineDialog = new FContainer();
					_adStage.AddChild(_offlineDialog);
					
					FButton defaultDismissButton = new FButton("WhiteSquare");
					defaultDismissButton.alpha = 0;
					defaultDismissButton.x = Futile.screen.halfWidth;
					defaultDismissButton.y = 0;
					defaultDismissButton.sprite.width = Futile.screen.width;
					defaultDismissButton.sprite.height = Futile.screen.height;
					defaultDismissButton.SignalRelease += OfflineDefaultDismiss_HandleSignalRelease;
					_offlineDialog.AddChild(defaultDismissButton);
					
					float dialogWidth = Futile.screen.width * 0.95f;
					float dialogHeight = dialogWidth / 2;
					
					FSprite corner = new FSprite("DialogCorner");
					
					FSprite middle = new FSprite("DialogMiddle");
					middle.x = Futile.screen.halfWidth;
					middle.y = middle.height / 2;
					middle.width = dialogWidth - corner.width * 2;
					middle.height = dialogHeight;
					_offlineDialog.AddChild(middle);
					
					corner.x = middle.x - middle.width / 2 - corner.width / 2;
					corner.y = middle.y + middle.height / 2 + corner.height / 2;
					_offlineDialog.AddChild(corner);
					
					FSprite cornerFlippedV = new FSprite("DialogCorner");
					cornerFlippedV.x = middle.x - middle.width / 2 - corner.width / 2;
					cornerFlippedV.y = middle.y - middle.height / 2 - corner.height / 2;
					cornerFlippedV.scaleY = -1;
					_offlineDialog.AddChild(cornerFlippedV);
					
					FSprite cornerFlippedHV = new FSprite("DialogCorner");
					cornerFlippedHV.x = middle.x + middle.width / 2 + corner.width / 2;
					cornerFlippedHV.y = middle.y - middle.height / 2 - corner.height / 2;
					cornerFlippedHV.scaleX = -1;
					cornerFlippedHV.scaleY = -1;
					_offlineDialog.AddChild(cornerFlippedHV);
					
					FSprite cornerFlippedH = new FSprite("DialogCorner");
					cornerFlippedH.x = middle.x + middle.width / 2 + corner.width / 2;
					cornerFlippedH.y = middle.y + middle.height / 2 + corner.height / 2;
					cornerFlippedH.scaleX = -1;
					_offlineDialog.AddChild(cornerFlippedH);
					
					//vertical/side blocks
					FSprite middleCornerFlippedV = new FSprite("DialogMiddle");
					middleCornerFlippedV.x = middle.x;
					middleCornerFlippedV.y = corner.y;
					middleCornerFlippedV.width = middle.width;
					middleCornerFlippedV.height = corner.height;
					_offlineDialog.AddChild(middleCornerFlippedV);
					
					FSprite middleCornerFlippedVH = new FSprite("DialogMiddle");
					middleCornerFlippedVH.x = middle.x;
					middleCornerFlippedVH.y = cornerFlippedV.y;
					middleCornerFlippedVH.width = middle.width;
					middleCornerFlippedVH.height = cornerFlippedV.height;
					_offlineDialog.AddChild(middleCornerFlippedVH);
					
					//horizontal vertical
					FSprite middleCornerFlippedH = new FSprite("DialogMiddle");
					middleCornerFlippedH.x = corner.x;
					middleCornerFlippedH.y = middle.y;
					middleCornerFlippedH.width = corner.width;
					middleCornerFlippedH.height = middle.height;
					_offlineDialog.AddChild(middleCornerFlippedH);
					
					FSprite middleCornerFlippedHV = new FSprite("DialogMiddle");
					middleCornerFlippedHV.x = cornerFlippedH.x;
					middleCornerFlippedHV.y = middle.y;
					middleCornerFlippedHV.width = cornerFlippedH.width;
					middleCornerFlippedHV.height = middle.height;
					_offlineDialog.AddChild(middleCornerFlippedHV);
					
					//content
					FLabel textTitle = new FLabel(GameConfig.kFontName, "Offline Earnings!");
					textTitle.scale = 0.8f;
					textTitle.x = Futile.screen.halfWidth;
					textTitle.y = middle.y + dialogHeight / 2 - textTitle.textRect.height / 2;
					textTitle.color = Color.black;
					_offlineDialog.AddChild(textTitle);
					
					FLabel textLabel = new FLabel(GameConfig.kFontName, 
						FDialog.WordWrap(String.Format("You earned {0} {1} while you were away!",
						Util.FormatNumber(totalCookiesEarnedOfflineTime, 0), GameConfig.kType), 40));
					textLabel.scale = 0.6f;
					textLabel.x = Futile.screen.halfWidth;
					textLabel.y = middle.y + textLabel.textRect.height / 4;
					textLabel.color = Color.black;
					_offlineDialog.AddChild(textLabel);
					
					FButton priceButtonBlock = new FButton("WhiteSquare");
					priceButtonBlock.alpha = 0;
					priceButtonBlock.x = middle.x;
					priceButtonBlock.y = middle.y;
					priceButtonBlock.sprite.width = dialogWidth;
					priceButtonBlock.sprite.height = dialogHeight;
					_offlineDialog.AddChild(priceButtonBlock);
					
					FButton closeButton = new FButton("CloseButton");
					closeButton.x = cornerFlippedH.x - closeButton.sprite.width / 4;
					closeButton.y = cornerFlippedH.y - closeButton.sprite.height / 4;
					closeButton.SignalRelease += OfflineCloseButton_HandleSignalRelease;
					_offlineDialog.AddChild(closeButton);
					
					if(closeButton.x + closeButton.sprite.width / 2 > Futile.screen.width) {
						closeButton.x = Futile.screen.width - closeButton.sprite.width / 2;
					}
					
					//animate
					_offlineDialog.y = Futile.screen.height + dialogWidth / 2;
					Go.to(_offlineDialog, 0.35f, new TweenConfig().floatProp("y", 
						Futile.screen.halfHeight + dialogWidth / 2 / 2));
				}
			}
		}
	}
	
	void OfflineDefaultDismiss_HandleSignalRelease (FButton button)
	{		
		CloseOfflineDialog();
	}
	
	
	void CloseOfflineDialog ()
	{
		if(_offlineDialog != null) {
			float dialogEndHeight = Futile.screen.height + Futile.screen.width * 0.95f / 2;
			
			//animate offline dialog
			Go.to(_offlineDialog, 0.35f, new TweenConfig().floatProp("y", 
				dialogEndHeight).onComplete(FinishedClosingOfflineDialog));
		}
	}
	
	void FinishedClosingOfflineDialog (AbstractTween tween)
	{
		//remove offline dialog from view
		_adStage.RemoveChild(_offlineDialog);
		_offlineDialog = null;
	}
	
	void OfflineCloseButton_HandleSignalRelease (FButton button)
	{
		CloseOfflineDialog();
	}
	
	void UpdateBadge ()
	{
		PlayerPrefs.SetInt("StoreBadgeCount", _storeBadgeCount);
		PlayerPrefs.Save();
		
		if(_storeBadgeCount > 0) {
			_tagButton.isVisible = true;
			_tagButtonLabel.isVisible = true;
			_tagButtonLabel.text = _storeBadgeCount.ToString();
		}
		else {
			_tagButton.isVisible = false;
			_tagButtonLabel.isVisible = false;
		}
	}
}
