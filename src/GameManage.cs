/*
 * Runs one level from start to finish. Awake loads the chosen level and starts the looping music.
 * Start shows a tip, and 1.8 s later GamePlay brings the tank in and spawns the regular enemies.
 * When KillEnmy brings the enemy count to zero, play pauses for a transition and the music
 * switches; PlayTwo then spawns the bosses and resumes play. KillBoss reaching zero calls
 * GamePass. Pause, resume, revive and game over come in as EventCenter events, and their handlers
 * reach pooled objects through BroadcastMessage.
 */
using UnityEngine;
using DG.Tweening;

public class GameManage : MonoBehaviour
{
	public static GameManage _instance;
	private ObjectManagerScript ObjectPool;

	public int EnmyCount;
	public int BossCount;
	[SerializeField]
	public bool isGameStart { get; set; }
	public bool isGameOver { get; set; }
	public bool isGamePause { get; set; }
	//音乐组件
	private AudioCaseCustom customMusicCases = null;
	//游戏分数
	public int GameScore = 0;
	//复活次数
	int ResurreCount = 0;

	//当前关卡
	public LevelConfig currentLevel = null;
	//变量总控件
	ManagerVar var;

	/// <summary>
	/// Awake never assigns _instance, so the first access finds the scene's GameManage and keeps
	/// it.
	/// </summary>
	public static GameManage Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameManage>();
			}

			return _instance;
		}
	}

	/// <summary>
	/// ManagerVar has to be fetched first, because MusicContoroll reads the mixer and clips from
	/// it.
	/// </summary>
	void Awake()
	{
		//获取变量总控件
		var = ManagerVar.GetManagerVar();
		//获取对象池
		ObjectPool = ObjectManagerScript.Instance;

		//资源清理
		AudioController.ReleaseStreams();
		//音乐启动
		MusicContoroll();

		// Each listener added here is removed in OnDestroy, so broadcasts sent after this object
		// is gone do not reach it.
		EventCenter.AddListener<bool>(EventDefine.GameOver, GameOver);
		EventCenter.AddListener(EventDefine.GamePlay, GamePlay);
		EventCenter.AddListener(EventDefine.GamePause, GamePause);
		EventCenter.AddListener(EventDefine.GameUnPause, GameAgain);
		EventCenter.AddListener(EventDefine.GameResurre, GameResurre);
		// PlayerPrefs.GetInt returns 0 when the key was never saved, so the level at index 0 is
		// used by default.
		int index = PlayerPrefs.GetInt("SELECT_LEVEL");
		currentLevel = GameData.Instance.GetLevels(index);
	}

	//初始化游戏完成
	public void GamePlay()
	{
		isGameStart = true;
		isGamePause = false;
		isGameOver = false;

		//通知坦克复活
		GameObject tank = ObjectPool.GetTank();
		// The tank starts 500 units below its place and slides up to y = 0 in 0.3 s. Enemies spawn
		// only after the slide ends.
		tank.transform.localPosition = new Vector3(0, -500, 0);
		tank.SetActive(true);

		tank.transform.DOLocalMoveY(0, 0.3f).OnComplete(()=>{
			createEnmy();
			EventCenter.Broadcast(EventDefine.TankBegin);}
		);
	}

	//游戏启动函数
	void Start()
	{
		EventCenter.Broadcast<string>(EventDefine.TipShow, "目标:消灭所有敌人");
		// This can also run through the GamePlay event, and each run spawns another batch and adds
		// it to EnmyCount.
		Invoke("GamePlay", 1.8f);
	}

	void OnDestroy()
	{
		EventCenter.RemoveListener<bool>(EventDefine.GameOver, GameOver);
		EventCenter.RemoveListener(EventDefine.GamePlay, GamePlay);
		EventCenter.RemoveListener(EventDefine.GamePause, GamePause);
		EventCenter.RemoveListener(EventDefine.GameUnPause, GameAgain);
		EventCenter.RemoveListener(EventDefine.GameResurre, GameResurre);
	}

	//音乐控制
	void MusicContoroll()
	{
		// The parameter is set back to the same value that DisableLowpassMusicEffect uses, so a
		// new level starts unfiltered.
		var.musicEffectsMixer.SetFloat("lowpassParam", 10000);

		customMusicCases = AudioController.GetCustomSource(true, AudioController.AudioType.MusicType_Custom);
		// FindMatchingGroups returns an array, so indexing [0] throws if the mixer has no group
		// matching "Master".
		customMusicCases.source.outputAudioMixerGroup = var.musicEffectsMixer.FindMatchingGroups("Master")[0];
		customMusicCases.source.clip = var.mainGamePlayLoopSound;
		customMusicCases.source.Play();
		customMusicCases.source.loop = true;
	}

	//开启声音低通
	public void EnableLowpassMusicEffect()
	{
		var.musicEffectsMixer.SetFloat("lowpassParam", 450f);
	}

	//关闭声音低通
	public void DisableLowpassMusicEffect()
	{
		var.musicEffectsMixer.SetFloat("lowpassParam", 10000f);
	}

	//切换音乐
	public void ChangeMusic()
	{
		Debug.Log("Change");
		// The existing stream is released first so the boss track replaces the main loop and does
		// not play over it.
		AudioController.ReleaseStreams();
		customMusicCases = AudioController.GetCustomSource(true, AudioController.AudioType.MusicType_Custom);
		customMusicCases.source.outputAudioMixerGroup = var.musicEffectsMixer.FindMatchingGroups("Master")[0];
		customMusicCases.source.clip = var.bossComeSound;
		customMusicCases.source.Play();
		customMusicCases.source.loop = true;
	}

	//初始化阶段创建一定数量的敌人
	void createEnmy()
	{
		// EnmyCount grows by the sum of the four counts. For example, 2 bunkers and 3 panzers with
		// the others at 0 add 5.
		if(currentLevel.BunkerEnmyCount  >0)
		{
			for(int i = 0;i < currentLevel.BunkerEnmyCount;i++)
			{
				EnmyHandle.Instance.AddEnmy(EnmyType.BunkerEnmy);
				EnmyCount += 1;
			}
		}
		if(currentLevel.PanzerEnmyCount > 0)
		{
			for(int i = 0;i < currentLevel.PanzerEnmyCount;i++)
			{
				EnmyHandle.Instance.AddEnmy(EnmyType.PanzerEnmy);
				EnmyCount += 1;
			}
		}
		if(currentLevel.TowerEnmyCount > 0)
		{
			for(int i = 0;i < currentLevel.TowerEnmyCount;i++)
			{
				EnmyHandle.Instance.AddEnmy(EnmyType.TowerEnmy);
				EnmyCount += 1;
			}
		}
		if(currentLevel.HeapEnmyCount > 0)
		{
			for(int i = 0;i < currentLevel.HeapEnmyCount;i++)
			{
				EnmyHandle.Instance.AddEnmy(EnmyType.HeapEnmy);
				EnmyCount += 1;
			}
		}
	}

	//初始化阶段创建一定数量的敌人(boss)
	void createBoss()
	{
		if (currentLevel.CarBossCount > 0)
		{
			for (int i = 0; i < currentLevel.CarBossCount; i++)
			{
				Debug.Log("aaa");
				EnmyHandle.Instance.AddEnmy(EnmyType.CarBoss);
				BossCount += 1;
			}
		}
		if (currentLevel.CenterBossCount > 0)
		{
			for (int i = 0; i < currentLevel.CenterBossCount; i++)
			{
				Debug.Log("bbb");
				EnmyHandle.Instance.AddEnmy(EnmyType.CenterBoss);
				BossCount += 1;
			}
		}
		if (currentLevel.FortBossCount > 0)
		{
			for (int i = 0; i < currentLevel.FortBossCount; i++)
			{
				Debug.Log("ccc");
				EnmyHandle.Instance.AddEnmy(EnmyType.FortBoss);
				BossCount += 1;
			}
		}
		if (currentLevel.TankBossCount > 0)
		{
			for (int i = 0; i < currentLevel.TankBossCount; i++)
			{
				Debug.Log("ddd");
				EnmyHandle.Instance.AddEnmy(EnmyType.TankBoss);
				BossCount += 1;
			}
		}
	}

	void Update()
	{ 
	}

	public void KillEnmy()
	{
		// The count goes down even while play is paused or over, but the end check runs only while
		// play is live.
		EnmyCount--;
		if (isGameOver || isGamePause)
			return;
		//当为0的时候
		if (EnmyCount <= 0)
		{
			// Setting the pause flag stops later kills from repeating this step until PlayTwo
			// clears it.
			isGamePause = true;
			//消灭所有敌人，isPause = true
			EnmyHandle.Instance.clearEnmy ();
			EnmyHandle.Instance.clearArea ();
			//清理所有子弹
			//发送清理子弹信号
			EventCenter.Broadcast<bool, float>(EventDefine.GodTank, true, 0);
			ObjectPool.BroadcastMessage("DealyHide", true, SendMessageOptions.DontRequireReceiver);
			//发送播放过场视频信息
			EventCenter.Broadcast(EventDefine.GamePlayLevelLoading);
			ChangeMusic();
			EnableLowpassMusicEffect();
		}
	}

	public void KillBoss()
	{
		BossCount--;
		if (isGameOver || isGamePause)
			return;
		//当为0的时候
		if (BossCount <= 0)
		{
			GamePass();
		}
	}

	//过场视频播放完成
	public void PlayTwo()
	{
		createBoss();
		//创建完敌人之后，添加新的子弹和敌人
		int rvalue = Random.Range(1, 5);
		EnmyHandle.Instance.AddArea(MapHandle.Instance.transform.Find(rvalue.ToString()).gameObject);
		isGamePause = false;
		//发送护盾信号
		EventCenter.Broadcast<bool,float>(EventDefine.GodTank, false,0);

		DisableLowpassMusicEffect();
	}

	//游戏通关
	void GamePass()
	{
		isGameOver = true;
		// The level just won unlocks the one after it, up to level 100; winning an earlier level
		// again unlocks nothing new.
		PlayerPrefs.SetInt("LAST_UNLOCK_LEVEL", Mathf.Max(PlayerPrefs.GetInt("LAST_UNLOCK_LEVEL"), Mathf.Min(PlayerPrefs.GetInt("SELECT_LEVEL") + 1, 100)));
		//设置坦克无法移动
		ObjectPool.GetTank().GetComponent<Tank>().tween.Pause();
		//播放动画，演示通关画面
		EventCenter.Broadcast(EventDefine.ShowGamePass);
	}

	//游戏暂停
	void GamePause()
	{
		isGamePause = true;
		ObjectPool.BroadcastMessage("Pause", null, SendMessageOptions.DontRequireReceiver);
	}
	//游戏继续
	void GameAgain()
	{
		isGamePause = false;
		ObjectPool.BroadcastMessage("Run", null, SendMessageOptions.DontRequireReceiver);
	}

	//游戏复活
	void GameResurre()
	{
		Debug.Log("复活");
		ResurreCount++;
		GameObject tank = ObjectPool.GetTank();
		tank.SetActive(true);
		tank.GetComponent<Tank>().Resurre();
		isGamePause = false;
		ObjectPool.BroadcastMessage("Run", null, SendMessageOptions.DontRequireReceiver);
	}

	//游戏结束
	void GameOver(bool isResurre = false)
	{
		//借助游戏暂停方法打断游戏
		GamePause();
		ObjectPool.BroadcastMessage("DealyHide", true, SendMessageOptions.DontRequireReceiver);
		if (isResurre)
		{
			// Only one revive is allowed. The first death offers ShowGameResurre, GameResurre
			// raises ResurreCount to 1, and the next death goes straight to ShowGameOver.
			if(ResurreCount >= 1)
			{
				isGameOver = true;
				EventCenter.Broadcast(EventDefine.ShowGameOver);
				return;
			}
			EventCenter.Broadcast(EventDefine.ShowGameResurre);
		}
		else
		{
			isGameOver = true;
			EventCenter.Broadcast(EventDefine.ShowGameOver);
		}
	}
}
