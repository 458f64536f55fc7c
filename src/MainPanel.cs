/*
 * Runs the main menu page. Every frame it updates the level, gold and box labels from saved prefs.
 * It starts the level or opens the shop's box tab on button clicks. It also re-skins the
 * DragonBones tank whenever an UpdateSkin event fires. The tank then loops its "常态" clip twice,
 * plays "发射" once, and repeats, driven by LoopIndex and two swapped completion listeners.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class MainPanel : Panel
{
	#region Fields
	[SerializeField]
	private Text LevelText;

	[SerializeField]
	private Text Gold;


	[SerializeField]
	private Text Box;

	[SerializeField]
	private GameObject BoxNum;

	[SerializeField]
	private GameObject Tank;

	private int currentTankId;
	/// <summary>
	/// Counts finished "常态" loops since the last "发射"; the fire clip starts once it is above 0.
	/// </summary>
	private int LoopIndex;

	#endregion Fields

	#region Unity methods

	void Awake()
	{
		currentTankId = 1;
	}


	void Start ()
	{
		

	}

	void OnDisable()
	{
		// Paired with the AddListener in OnEnable, so a disabled panel receives no skin updates.
		EventCenter.RemoveListener(EventDefine.UpdateSkin, updateSkin);
	}

	#endregion

	#region BtnClick

	public void OnPlayBtnClick()
	{
		// The level to play is always the last unlocked one. Scene build index 2 is loaded after
		// the menu music stops.
		PlayerPrefs.SetInt("SELECT_LEVEL", PlayerPrefs.GetInt("LAST_UNLOCK_LEVEL"));

		MainMenuHandle.Instance.StopBg();

		SceneManager.LoadScene(2);
	}

	public void OnBoxBtnClick()
	{
		ShopPanel.Instance.SelectContent(2);
		MainMenuHandle.Instance.OpenPage(PanelType.Shop);
	}
    #endregion BtnClick

    #region Update

	private void Update()
	{
		this.LevelText.text = PlayerPrefs.GetInt("LAST_UNLOCK_LEVEL").ToString();

		this.Gold.text = GameSettingsPrefs.Get<int>("Gold").ToString();

		this.Box.text = StaticManager.Instance.TimeText;

		// While BoxOne is positive the count badge replaces the timer text.
		if (GameSettingsPrefs.Get<int>("BoxOne")>0)
		{
			BoxNum.SetActive(true);
			Box.gameObject.SetActive(false);
		}
		else
		{
			BoxNum.SetActive(false);
			Box.gameObject.SetActive(true);
		}
	}

	void OnEnable()
	{
		EventCenter.AddListener(EventDefine.UpdateSkin, updateSkin);

	}

    #endregion
    #region SpineAnim
	private void updateSkin()
	{
		LoopIndex = 0;
		Tank.GetComponent<UnityArmatureComponent>().animation.Stop(null);
		int skinId = GameSettingsPrefs.Get<int>("SelectSkinID");
		Debug.Log("select Skin:" + skinId);
		// Displays are only swapped when the saved skin differs from the current one; the
		// animation restarts either way.
		if (skinId != currentTankId)
		{
			currentTankId = skinId;
			// Each entry is "slot-display". The left part names the armature slot, and the right
			// part with {id} replaced is the display to load, for example skin 3 turns "子弹{id}"
			// into "子弹3".
			string[] skinSwitchStr = new string[]{
				"坦克上-坦克{id}上",
				"坦克下-坦克{id}下",
				"子弹1-子弹{id}",
				"子弹11-子弹{id}",
				"子弹111-子弹{id}",
				"子弹1111-子弹{id}",
				"子弹11111-子弹{id}",
				"炮火1-炮火{id}",
			};
			string path1 = "坦克改良2";
			foreach (var str in skinSwitchStr)
			{
				var strSplit = str.Split('-');
				var slot = Tank.GetComponent<UnityArmatureComponent>().armature.GetSlot(strSplit[0]);
				var path2 = strSplit[1].Replace("{id}", skinId.ToString());
				var name2 = strSplit[1].Replace("{id}", skinId.ToString());
				var displayName2 = strSplit[1].Replace("{id}", skinId.ToString());
				Debug.Log(UnityFactory.factory.ReplaceSlotDisplay(path1, path2, name2, displayName2, slot));
				slot.UpdatePivot();
			}

			currentTankId = skinId;
		}

		// Removing the listener before adding it keeps repeated skin updates from registering it
		// twice.
		Tank.GetComponent<UnityArmatureComponent>().RemoveDBEventListener(EventObject.LOOP_COMPLETE, PlayloopComplete);
		Tank.GetComponent<UnityArmatureComponent>().AddDBEventListener(EventObject.LOOP_COMPLETE, PlayloopComplete);

		Tank.GetComponent<UnityArmatureComponent>().animation.Play("常态");
	}

	/// <summary>
	/// The first loop completion only increments LoopIndex. The second switches to a single "发射"
	/// play and listens for COMPLETE instead.
	/// </summary>
	private void PlayloopComplete(string type, EventObject eventObject)
	{
		Debug.Log("Loop:" + LoopIndex);
		if (LoopIndex > 0)
		{
			Tank.GetComponent<UnityArmatureComponent>().RemoveDBEventListener(EventObject.LOOP_COMPLETE, PlayloopComplete);

			Tank.GetComponent<UnityArmatureComponent>().animation.Play("发射",1);
			Tank.GetComponent<UnityArmatureComponent>().AddDBEventListener(EventObject.COMPLETE, PlayFireComplete);
		}
		else
		{
			LoopIndex++;
		}
	}


	/// <summary>
	/// Swaps back to loop listening and restarts "常态" with the count reset, which closes the cycle.
	/// </summary>
	private void PlayFireComplete(string type, EventObject eventObject)
	{
		Debug.Log("Fire:" + LoopIndex);
		Tank.GetComponent<UnityArmatureComponent>().RemoveDBEventListener(EventObject.COMPLETE, PlayFireComplete);
		Tank.GetComponent<UnityArmatureComponent>().AddDBEventListener(EventObject.LOOP_COMPLETE, PlayloopComplete);

		Tank.GetComponent<UnityArmatureComponent>().animation.Play("常态");
		LoopIndex = 0;
	}
	#endregion


	#region Delegates

	public override void OnClosed()
	{
		Debug.Log("OnClosedmain");
		// Passing null stops all animations of the armature while the page is hidden.
		Tank.GetComponent<UnityArmatureComponent>().animation.Stop(null);
	}

	public override void OnOpened()
	{
		
	}

	public override void Close()
	{
		
	}

	public override void Open()
	{

	} 
	#endregion
}
