/*
 * Boots a Futile-based UI scene and then steers its pages and quit dialog. Start seeds default
 * PlayerPrefs for sound, currency counters and store items, sets resolution levels, loads atlases,
 * fonts and sounds, tiles a background and shows the game page. The current page is tracked in a
 * field and also kept in a list that GoToPage and PopPage update. A second camera and stage on
 * "Modal Layer" draw the quit dialog above the pages, and the Android back key opens it. Pausing
 * stores a timestamp, and resuming lets a game page process offline earnings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Copied from Futile.screen in Start, so these are zero until Start has run.
    /// </summary>
    public float width;
    public float height;
    public float halfWidth;
    public float halfHeight;

    /// <summary>
    /// Assigned at the top of Start; the background loop in Start reads height through it.
    /// </summary>
    public static Main instance;

    private Page _currentPage;
    private FDialog _dialog;
    private FStage _modalStage;

    /// <summary>
    /// GoToPage removes the outgoing page before adding the new one, so that path leaves at most
    /// one entry here.
    /// </summary>
    private List<Page> _pages = new List<Page>();

    public Page CurrentPage
    {
        get { return _currentPage; }
    }

    /// <summary>
    /// OnGUI can fire several times per frame, and the current page is re-enabled on each call.
    /// </summary>
    void OnGUI()
    {
        if (_currentPage != null)
            _currentPage.Enabled(true);
    }


    /// <summary>
    /// On Android the hardware back button arrives as KeyCode.Escape.
    /// </summary>
    public void Update()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                PromptQuit();
            }
        }
    }

    /// <summary>
    /// Each key is written only when absent, so saved progress survives restarts. Store items 1 to
    /// 11 get count, visibility, unlock and four upgrade pairs; item 0 gets only seven upgrade
    /// pairs.
    /// </summary>
    void SetupPlayerPrefs()
    {
        if(!PlayerPrefs.HasKey("SoundEnabled"))
        {
            PlayerPrefs.SetInt("SoundEnabled", 1);
            PlayerPrefs.Save();
        }

        if(!PlayerPrefs.HasKey("Cookies"))
        {
            PlayerPrefs.SetFloat("Cookies", 0);
            PlayerPrefs.Save();
        }

        if(!PlayerPrefs.HasKey("CPS"))
        {
            PlayerPrefs.SetFloat("CPS", 0);
            PlayerPrefs.Save();
        }

        if(!PlayerPrefs.HasKey("CPSMultiplier"))
        {
            PlayerPrefs.SetFloat("CPSMultiplier", 1);
            PlayerPrefs.Save();
        }

        if(!PlayerPrefs.HasKey("OfflineCPSMultiplier"))
        {
            PlayerPrefs.SetFloat("OfflineCPSMultiplier", 0f);
            PlayerPrefs.Save();
        }

        if(!PlayerPrefs.HasKey("ClickValue"))
        {
            PlayerPrefs.SetFloat("ClickValue", 1);
            PlayerPrefs.Save();
        }

        if(!PlayerPrefs.HasKey("CookiesLifetime"))
        {
            PlayerPrefs.SetFloat("CookiesLifetime", 0);
            PlayerPrefs.Save();
        }

        if(!PlayerPrefs.HasKey("StoreBadgeCount"))
        {
            PlayerPrefs.SetInt("StoreBadgeCount", 2);
            PlayerPrefs.Save();
        }

        // The bound is exclusive, so indices run 1 through 11.
        for (int itemIndex = 1; itemIndex < 12; itemIndex++)
        {
            string key = string.Format("StoreItem{0}", itemIndex);

            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 0);
                PlayerPrefs.Save();
            }

            key = string.Format("StoreItem{0}Visible", itemIndex);
            if (!PlayerPrefs.HasKey(key))
            {
                int visibilityValue = 0;
                // Only the first two items start visible; for example "StoreItem3Visible" defaults
                // to 0.
                if (itemIndex <= 2)
                    visibilityValue = 1;

                PlayerPrefs.SetInt(key, visibilityValue);
                PlayerPrefs.Save();
            }

            key = string.Format("StoreItem{0}Unlocked", itemIndex);
            if(!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 0);
                PlayerPrefs.Save();
            }

            for(int upgradeIndex = 1; upgradeIndex <= 4; upgradeIndex++)
            {
                key = string.Format("StoreItem{0}Upgrade{1}Purchased", itemIndex, upgradeIndex);
                if(!PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.SetInt(key, 0);
                    PlayerPrefs.Save();
                }

                key = string.Format("StoreItem{0}Upgrade{1}Unlocked", itemIndex, upgradeIndex);
                if(!PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.SetInt(key, 0);
                    PlayerPrefs.Save();
                }
            }
        }

        for (int upgradeIndex = 1; upgradeIndex <= 7; upgradeIndex++)
        {
            string key = string.Format("StoreItem0Upgrade{0}Purchased", upgradeIndex);
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 0);
                PlayerPrefs.Save();
            }

            key = string.Format("StoreItem0Upgrade{0}Unlocked", upgradeIndex);
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 0);
                PlayerPrefs.Save();
            }
        }
    }

    void Start()
    {
        Main.instance = this;

        // Runs before GoToPage, so the game page finds every key already present.
        SetupPlayerPrefs();

        FutileParams fParams = new FutileParams (false ,false ,true ,false );
        // Each level pairs a screen length with display and resource scales and the asset suffix
        // to load.
        fParams.AddResolutionLevel(480f, 1f, 1f, "_scale1");
        fParams.AddResolutionLevel(960f, 2f, 2f, "_scale2");
        fParams.AddResolutionLevel(1024f, 2f, 2f, "_scale2");
        fParams.AddResolutionLevel(1280f , 2f , 2f , "_scale2");
        fParams.AddResolutionLevel(1920f , 3f , 3f , "_scale3");
        fParams.AddResolutionLevel(2048f , 4f , 4f , "_scale4");
        // An origin of (0,0) places stage coordinates from the bottom-left corner, which the tile
        // positions below rely on.
        fParams.origin = new Vector2 (0f, 0f);

        Futile.instance.Init(fParams);

        Futile.atlasManager.LoadAtlas("Atlases/UI");
        Futile.atlasManager.LoadFont(GameConfig.kFontName, GameConfig.kFontName, "Atlases/" + GameConfig.kFontName, 0, 0);

        FSoundManager.PreloadSound("Click");
        FSoundManager.PlayMusic("Background", 0.4f);

        // Needed so sortZ orders the tiles (-2) behind the page (-1).
        Futile.stage.shouldSortByZ = true;

        width = Futile.screen.width;
        height = Futile.screen.height;
        halfWidth = Futile.screen.halfWidth;
        halfHeight = Futile.screen.halfHeight;

        float startX = 0;
        float startY = 0;
        float xPos = startX;
        float yPos = startY;

        FSprite bgTile = new FSprite("BackgroundTile");

        // Rows continue until yPos passes height + 100, so the last row covers the top edge.
        while (yPos <= Main.instance.height + 100f)
        {
            if(bgTile != null)
                bgTile = new FSprite("BackgroundTile");

            bgTile.sortZ = -2;
            Futile.stage.AddChild(bgTile);

            // Sprites are centred on their position, so each row starts half a tile in; the first
            // row also lifts y by half a tile. With 64-pixel tiles on a 200-wide screen, x runs
            // 32, 96, 160, 224.
            if (xPos == startX)
            {
                xPos += bgTile.width / 2;

                if (yPos == 0)
                    yPos = bgTile.height / 2;
            }

            bgTile.x = xPos;
            bgTile.y = yPos;

            xPos += bgTile.width;

            // Tests the next tile's left edge: after 224, xPos becomes 288 and 288 - 32 > 200, so
            // a new row begins 64 higher.
            if (xPos - bgTile.width / 2 > Futile.screen.width)
            {
                xPos = startX;
                yPos += bgTile.height;
            }
        }

        GoToPage(PageType.GamePage);

        // Parented to the Futile camera so the modal camera follows it.
        GameObject camGameObject = new GameObject();
        camGameObject.transform.parent = Futile.instance.camera.transform;
        camGameObject.name = "Modal Camera";

        Camera modalCamera = camGameObject.AddComponent<Camera>();
        modalCamera.CopyFrom(Futile.instance.camera);
        modalCamera.enabled = true;
        // A higher depth and a depth-only clear draw this camera over the main view without
        // erasing it.
        modalCamera.depth += 1;
        modalCamera.clearFlags = CameraClearFlags.Depth;
        modalCamera.cullingMask = 1 << LayerMask.NameToLayer("Modal Layer");
        modalCamera.aspect = Futile.instance.camera.aspect;

        _modalStage = new FStage("Modal Layer");
        // The layer must match the modal camera's culling mask, or the dialog is not rendered by
        // it.
        _modalStage.layer = LayerMask.NameToLayer("Modal Layer");
        Futile.AddStage(_modalStage);

        WeltaNiaManager.Init(GameConfig.kBundleId, false);
    }

    /// <summary>
    /// Acts only with more than one stored page: it detaches the current page, then shows and
    /// re-enters the last remaining one.
    /// </summary>
    public void PopPage()
    {
        if(_currentPage != null)
        {
            if(_pages.Count > 1)
            {
                if(_currentPage != null)
                {
                    Futile.stage.RemoveChild(_currentPage);
                    _pages.Remove(_currentPage);

                    _currentPage = _pages[_pages.Count - 1];
                    _currentPage.isVisible = true;
                    _currentPage.OnEnter();
                }
            }
        }
    }

    /// <summary>
    /// Only PageType.GamePage builds a page; for any other type the existing current page just
    /// receives OnEnter again.
    /// </summary>
    public void GoToPage(PageType pageType, object data = null, object data2 = null)
    {
        Page newPage = null;
        // Fixed at true, so the branch that only hides the current page is never reached.
        bool addToHistory = true;

        if (pageType == PageType.GamePage)
        {
            newPage = new GamePage();
            newPage.sortZ = -1;
        }

        if (addToHistory && newPage != null)
        {
            if(_currentPage != null)
            {
                Futile.stage.RemoveChild(_currentPage);
                _pages.Remove(_currentPage);
            }
        }
        else if (!addToHistory && newPage != null)
        {
            _currentPage.isVisible = false;
        }

        if (newPage != null)
        {
            _currentPage = newPage;
            _pages.Add(_currentPage);

            Futile.stage.AddChild(_currentPage);

            // Start runs once per new page, before OnEnter.
            _currentPage.Start();
        }

        _currentPage.OnEnter();
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// On pause the current time is stored as tick text under kLastClosedApp; on resume a current
    /// GamePage computes offline earnings.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            PlayerPrefs.SetString(GameConfig.kLastClosedApp, DateTime.Now.Ticks.ToString());
            PlayerPrefs.Save();
        }
        else if(_currentPage is GamePage)
        {
            GamePage gamePage = (GamePage)_currentPage;
            gamePage.ProcessOfflineEarnings();
        }

        // Save happens before Pause is called on the page.
        if(pauseStatus && _currentPage != null)
        {
            _currentPage.Pause();
        }
    }

    /// <summary>
    /// The null check stops a second back press from stacking dialogs; the page is paused while the
    /// dialog is up.
    /// </summary>
    void PromptQuit()
    {
        if (_dialog != null)
            return;

        if (_currentPage != null)
            _currentPage.Pause();

        _dialog = new FDialog(GameConfig.kAppName, GameConfig.kQuitMessage, "Yes", "No");

        _modalStage.AddChild(_dialog);

        _dialog.onNoButtonClick += HandleQuitNoButtonClick;
        _dialog.onYesButtonClick += HandleQuitYesButtonClick;
    }

    /// <summary>
    /// Clearing the field lets a later back press open the dialog again; the page is not resumed
    /// here.
    /// </summary>
    void HandleQuitNoButtonClick()
    {
        _modalStage.RemoveChild(_dialog);
        _dialog = null;
    }

    void HandleQuitYesButtonClick()
    {
        Application.Quit();
    }
}
