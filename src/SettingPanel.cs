/*
 * Settings page with music and sound toggle buttons. Start syncs both buttons with the current
 * volumes. Each click flips its volume between 0 and 1 and then redraws its button through
 * MusicConfig.
 */
using UnityEngine;
using UnityEngine.UI;



public sealed class SettingPanel : Panel
{
	#region Fields
	public GameObject MusicBtn;
	public GameObject SoundBtn;

	#endregion Fields

	#region Unity methods
	private void Awake()
	{

    }

	private void Start()
	{
		MusicConfig(MusicBtn, true);
		MusicConfig(SoundBtn, false);

	}


    private void OnEnable()
    {
		
    }

    #endregion Unity methods

    #region Delegates

    public override void OnClosed()
	{

	}

	public override void OnOpened()
	{
		Debug.Log("OnOpened");
	}

	/// <summary>
	/// Only a volume of exactly 1 counts as on; 0.5 shows as off. The on branch also activates
	/// BtnObj itself, while the off branch leaves its active state unchanged.
	/// </summary>
	public void MusicConfig(GameObject BtnObj,bool isMusic = true)
	{
		bool flag;

		if(isMusic)
		{
			flag = AudioController.GetMusicVolume() == 1f;
		}
		else
		{
			flag = AudioController.GetSoundVolume() == 1f;
		}
		

		if (flag)
		{
			BtnObj.SetActive(true);
			BtnObj.transform.Find("Cut/On").gameObject.SetActive(true);
			BtnObj.transform.Find("Cut/Off").gameObject.SetActive(false);
		}
		else
		{
			BtnObj.transform.Find("Cut/Off").gameObject.SetActive(true);
			BtnObj.transform.Find("Cut/On").gameObject.SetActive(false);
		}
	}
	#endregion Delegates

	#region UI Callback Handling
	public void OnMusicClick(GameObject MusicBtn)
	{
		// Any volume other than 1 becomes 1, so 0.5 turns fully on; a volume of exactly 1 becomes
		// 0.
		if (AudioController.GetMusicVolume() != 1f)
		{
			AudioController.SetMusicVolume(1f);
		}
		else
		{
			AudioController.SetMusicVolume(0f);
		}

		MusicConfig(MusicBtn, true);
	}

	public void OnSoundClick(GameObject SoundBtn)
	{
		// Uses the same rule as music: a volume of exactly 1 goes to 0, and any other value goes
		// to 1.
		if (AudioController.GetSoundVolume() != 1f)
		{
			AudioController.SetSoundVolume(1f);
		}
		else
		{
			AudioController.SetSoundVolume(0f);
		}

		MusicConfig(SoundBtn,false);
	}
	#endregion UI Callback Handling
	public override void Close()
	{

	}

	public override void Open()
	{

	}
}
