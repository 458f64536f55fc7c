/*
 * Drives the main menu's page navigation, menu music and a short gift popup. Awake maps each
 * configured PanelType to its index in the pages array, and Start picks the first page to show.
 * OpenPage either shows a window page with its own animator or swaps the main page through the
 * shared mainAnimator, and sets isBusy until OnPageOpened or OnMainPageOpenedEvent clears it.
 * currentPage and prevPage record the last two pages opened, which lets CloseCurrent return from a
 * window. Static helpers reach the single instance through the lazily found Instance property.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class MainMenuHandle : MonoBehaviour
{
	#region Fields
	public static MainMenuHandle _instance;

	private ManagerVar var;

	public GameObject MainMenuPanel;
	public GameObject ShopPanelObj;
    public GameObject SettingPanel;
	public GameObject TankEntrepotPanel;
    public GameObject SignPanel;
	public GameObject GiftGetAnimal;

	[SerializeField]
	private PanelTypeContainer[] pages;

	[SerializeField]
    private PanelType defaultPage;

	[SerializeField]
    private Animator mainAnimator;

	/// <summary>
	/// currentPage and prevPage are swapped by CloseCurrent and shifted by OpenPage.
	/// </summary>
	private PanelType currentPage = default(PanelType);
	private PanelType prevPage = default(PanelType);

    public delegate void OnPageLoaded(PanelTypeContainer pageContainer);
	public OnPageLoaded onPageLoaded;
	public OnPageLoaded onPageClosed;

	/// <summary>
	/// Blocks OpenPage and ClosePage while a page transition is running; only the two opened events
	/// reset it.
	/// </summary>
	private bool isBusy = false;

	/// <summary>
	/// Maps a PanelType to its index in pages; if two entries share a type, the first one wins.
	/// </summary>
	private Dictionary<PanelType, int> pagesLink = new Dictionary<PanelType, int>();

	/// <summary>
	/// Index of the last non-window page shown; it is sent to the animator as PrevWindow on the
	/// next main-page switch.
	/// </summary>
	private int mainPageIndex = -1;
	private int windowPageIndex = -1;

	public bool isCanBack = true;
	private int parameterCloseHash;
	private int parameterOpenHash;
	private int parameterSelectedWindowHash;
	private int parameterPrevWindowHash;

	private AudioCaseCustom[] customMusicCases = new AudioCaseCustom[2];

	private const string SELECTED_WINDOW_ANIMATOR_PARAMETER = "SelectedWindow";
	private const string PREV_WIDNOW_ANIMATOR_PARAMETER = "PrevWindow";
	private const string CLOSE_ANIMATOR_TRIGGER = "Close";
	private const string OPEN_ANIMATOR_TRIGGER = "Open";
	#endregion Fields

	#region Unity methods

	private void Awake()
	{
		var = ManagerVar.GetManagerVar();

		MusicContoroll();

		currentPage = defaultPage;

		for (int i = 0; i < this.pages.Length; i++)
		{
			if (!this.pagesLink.ContainsKey(this.pages[i].pageType))
			{
				this.pagesLink.Add(this.pages[i].pageType, i);
			}
		}

		// Throws KeyNotFoundException if defaultPage has no entry in pages, so the default page
		// must be configured.
		this.mainPageIndex = this.pagesLink[this.defaultPage];

		parameterOpenHash = Animator.StringToHash(OPEN_ANIMATOR_TRIGGER);
		parameterCloseHash = Animator.StringToHash(CLOSE_ANIMATOR_TRIGGER);
		parameterSelectedWindowHash = Animator.StringToHash(SELECTED_WINDOW_ANIMATOR_PARAMETER);
		parameterPrevWindowHash = Animator.StringToHash(PREV_WIDNOW_ANIMATOR_PARAMETER);

	}

	private void Start()
    {
		mainAnimator.SetInteger(SELECTED_WINDOW_ANIMATOR_PARAMETER, (int)defaultPage);

		// Returning from tank selection takes priority over the first-login check. The flag is
		// cleared so the next menu load opens normally.
		if (StaticManager.Instance.isChooseTank)
		{
			EnableMenu(TankEntrepotPanel);

			StaticManager.Instance.isChooseTank = false;
        }
        else
        {
			
			// On the first login the flag is cleared before the sign page opens, so that page
			// shows only once.
			if (GameSettingsPrefs.Get<bool>("isFirstLogin"))
			{
				GameSettingsPrefs.Set("isFirstLogin",false);

				EnableMenu(SignPanel);
			}
			else
			{
				EnableMenu(MainMenuPanel);
			}
		}
    }

	private void Update()
	{
		
	}

    #endregion Unity methods

    #region EnableMenu

    /// <summary>
    /// Maps a panel GameObject reference to its PanelType and opens it. A reference that matches no
    /// known panel does nothing.
    /// </summary>
    public void EnableMenu(GameObject activeMenu)
    {
		if (activeMenu == MainMenuPanel)
		{
			Open(PanelType.Main);
        }
		else if (activeMenu == ShopPanelObj)
		{
			// Shop content is selected before the page opens, so it appears already on tab 1.
			ShopPanel.Instance.SelectContent(1);
			
			Open(PanelType.Shop);
		}
		else if (activeMenu == SettingPanel)
		{
			Open(PanelType.Settings);
		}
		else if (activeMenu == TankEntrepotPanel)
		{
			Open(PanelType.Tank);
		}
		else if (activeMenu == SignPanel)
		{
			Open(PanelType.Sign);
		}
		
    }

	public void Back()
	{
		if (!isCanBack) return;

		// Goes through OpenPage, so it is ignored while a transition is busy or when Main is
		// already current.
		Open(PanelType.Main);

	}

	#endregion EnableMenu



	#region GameMusic

	/// <summary>
	/// Starts the menu music. The lowpass is set to 10000, which leaves the music effectively
	/// unfiltered. Both custom sources go to the first mixer group matched by "Master". Only the
	/// intro source is started here and set to play once; the second source holds the loop clip.
	/// </summary>
	private void MusicContoroll()
	{
		AudioController.ReleaseStreams();


		this.var.musicEffectsMixer.SetFloat("lowpassParam", 10000f);
		this.customMusicCases[0] = AudioController.GetCustomSource(true, AudioController.AudioType.Sound);
		this.customMusicCases[1] = AudioController.GetCustomSource(true, AudioController.AudioType.Sound);
		this.customMusicCases[0].source.outputAudioMixerGroup = this.var.musicEffectsMixer.FindMatchingGroups("Master")[0];
		this.customMusicCases[1].source.outputAudioMixerGroup = this.var.musicEffectsMixer.FindMatchingGroups("Master")[0];
		this.customMusicCases[0].source.clip = this.var.mainThemeIntroSound;
		this.customMusicCases[1].source.clip = this.var.mainThemeLoopSound;
		this.customMusicCases[0].source.Play();
		this.customMusicCases[0].source.loop = false;
	}

	public void StopBg()
	{
		this.customMusicCases[0].source.Stop();
		this.customMusicCases[1].source.Stop();

	}
	public void EnableLowpassMusicEffect()
	{
		// A cutoff of 450 muffles the music; DisableLowpassMusicEffect restores 10000.
		this.var.musicEffectsMixer.SetFloat("lowpassParam", 450f);
	}

	public void DisableLowpassMusicEffect()
	{
		this.var.musicEffectsMixer.SetFloat("lowpassParam", 10000f);
	}
    #endregion

    #region GiftOpen

    /// <summary>
    /// Fills the popup's icon and count text, so Num 5 shows "X5". It then hides the popup 1.7
    /// seconds later.
    /// </summary>
    public void showGiftBox(Sprite Gsprite,float Num)
	{
		AudioController.PlaySound(this.var.getCoinSound, AudioController.AudioType.Effect, 1f, 1f);
		GiftGetAnimal.transform.Find("Icon/Gift").GetComponent<Image>().sprite = Gsprite;
		GiftGetAnimal.transform.Find("Icon/Gift/Text").GetComponent<Text>().text = "X"+Num;
		GiftGetAnimal.SetActive(true);
		// Invoke looks the method up by its string name, so renaming CloseGiftBox breaks the
		// auto-hide.
		Invoke("CloseGiftBox", 1.7f);
	}

	private void CloseGiftBox()
	{
		GiftGetAnimal.SetActive(false);
	}
    #endregion

    #region Page

    /// <summary>
    /// Only a window page can be closed this way; closing a main page does nothing. The animator is
    /// enabled again because OnPageOpened disabled it. Swapping currentPage and prevPage makes the
    /// page under the window current again.
    /// </summary>
    public void CloseCurrent()
	{
		int pageIndex = this.pagesLink[this.currentPage];

		if(this.pages[pageIndex].isWindow)
		{
			this.pages[pageIndex].animator.enabled = true;
			this.pages[pageIndex].animator.SetTrigger(this.parameterCloseHash);
			this.pages[pageIndex].page.Close();
			PanelType temp = this.currentPage;
			this.currentPage = this.prevPage;
			this.prevPage = temp;
		}
	}

	public void ClosePage(PanelType pageType)
	{
		if(this.isBusy)
		{
			return;
		}


		if(pageType == this.currentPage)
		{
			this.CloseCurrent();
		}
	}

	public void OpenPage(PanelType pageType)
	{
		if(this.isBusy)
		{
			return;
		}


		if(pageType == this.currentPage)
		{
			return;
		}

		this.isBusy = true;

		// pageType must have an entry in pages; otherwise the lookup throws and isBusy stays true.
		int pageIndex = this.pagesLink[pageType];

		if(this.pages[pageIndex].isWindow)
		{
			this.pages[pageIndex].animator.enabled = true;
			this.pages[pageIndex].animator.gameObject.SetActive(true);
			this.pages[pageIndex].animator.SetTrigger(this.parameterOpenHash);
			this.pages[pageIndex].page.Open();
			this.windowPageIndex = pageIndex;
		}
		else
		{
			this.mainAnimator.enabled = true;

			// The outgoing page's Panel.Close runs before the main animator gets the Close
			// trigger. PanelType.None means nothing is shown yet.
			if(this.currentPage != PanelType.None)
			{
				int index = this.pagesLink[this.currentPage];

				this.pages[index].page.Close();
				this.mainAnimator.SetTrigger(this.parameterCloseHash);
			}

			// SelectedWindow gets the enum value of the new page, while PrevWindow gets the array
			// index of the previous main page. For example, going from Main at index 0 to Shop
			// sets SelectedWindow to (int)PanelType.Shop and PrevWindow to 0.
			this.mainAnimator.SetInteger(this.parameterSelectedWindowHash, (int)pageType);
			this.mainAnimator.SetInteger(this.parameterPrevWindowHash, this.mainPageIndex);
			this.pages[pageIndex].page.Open();
			this.mainPageIndex = pageIndex;
		}

		this.prevPage = this.currentPage;
		this.currentPage = pageType;
	}

	/// <summary>
	/// Finishes a window transition: listeners are notified, the window's animator is turned off,
	/// and OpenPage is unlocked.
	/// </summary>
	public static void OnPageOpened(PanelType pageType)
	{
		if(Instance.onPageLoaded != null)
		{
			Instance.onPageLoaded(Instance.pages[Instance.pagesLink[pageType]]);
		}

		Instance.pages[Instance.pagesLink[pageType]].animator.enabled = false;
		Instance.isBusy = false;
	}

    /// <summary>
    /// Finishes a main-page transition: it calls the page's OnOpened, notifies listeners, stops
    /// mainAnimator and clears isBusy.
    /// </summary>
    public static void OnMainPageOpenedEvent(PanelType pageType)
    {
		Instance.pages[Instance.pagesLink[pageType]].page.OnOpened();
		if (Instance.onPageLoaded != null)
		{
			Instance.onPageLoaded(Instance.pages[Instance.pagesLink[pageType]]);
		}

		Instance.mainAnimator.enabled = false;
		Instance.isBusy = false;
	}


	/// <summary>
	/// Runs the page's OnClosed and the onPageClosed listeners; it leaves isBusy alone.
	/// </summary>
	public static void OnMainPageClosedEvent(PanelType pageType)
	{

		Debug.Log("close");
		Instance.pages[Instance.pagesLink[pageType]].page.OnClosed();
		if (Instance.onPageClosed != null)
		{
			Instance.onPageClosed(Instance.pages[Instance.pagesLink[pageType]]);
		}
	}


	public static void Open(PanelType pageType)
	{
		Instance.OpenPage(pageType);
	}

	public static void Close(PanelType pageType)
	{
		Instance.ClosePage(pageType);
	}
	#endregion Page

	#region Public Properties

	public static MainMenuHandle Instance
	{
        get
		{
			// Found with FindObjectOfType on first access and cached in _instance afterwards.
			if(_instance == null)
			{
				_instance = FindObjectOfType<MainMenuHandle>();
			}

			return _instance;
		}
	}

	public PanelType DefaultPage
	{
		get { return this.defaultPage; }
	}

	public PanelType CurrentPage
	{
		get { return currentPage; }
	}
	#endregion

	/// <summary>
	/// A window page (isWindow) animates with its own animator; any other page is switched through
	/// mainAnimator.
	/// </summary>
	[System.Serializable]
	public class PanelTypeContainer
	{
	    public PanelType pageType;

	    public Panel page;

	    [Space]
	    public bool isWindow;
	    public Animator animator;

	    [Space]
	    public bool backButton = true;
	}
}
