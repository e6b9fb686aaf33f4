/*
 * Persistent singleton that runs start-up, saving and idle rewards. Awake keeps the first instance
 * across scenes, destroys duplicates, caps the frame rate and caches sibling components in static
 * fields used elsewhere. Start wires store events and initializes the store with DiamondAssets. It
 * then either restores the save file or builds a new game, and starts battle in both cases.
 * Pausing or quitting stamps the timer and saves, while resuming pays the idle reward. Save and
 * LoadFromSavedata move the same fields to and from a GameDataContainer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Soomla.Store;


public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	public static PlayerManager playerManager;
	public static PlayerDatabase playerDatabase;
	public static PlaceDatabase placeDatabase;
	public static EquipManager equipManager;
	public static SkillDatabase skillDatabase;
	public static TrophyManager trophyManager;
	public static RebirthManager rebirthManager;
	public GameObject buttonSoundManager;
	[HideInInspector]
	public EquipEffectDatabase effectDatabase;
	[HideInInspector]
	public SkillLevelDatabase skillLevelDatabase;
	public static Timer timer;
	public static int bossId = -1;
	public static int placeId;
	public static string language;
	public static HashSet<int> cleardPlaceId;
	public static int autoSell;
	public static bool bgmOn = true;
	public static bool seOn = true;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			// A duplicate destroys itself and returns before touching any static field, so the
			// cached references stay those of the first instance.
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		// Vsyncを切っていないとapplicationのfpsの上限は60になるが60fpsはバッテリーの消費が激しいので30に下げる
		QualitySettings.vSyncCount = 0;

		Application.targetFrameRate = 30;

		Screen.sleepTimeout= SleepTimeout.NeverSleep;
		// Every lookup is on this same GameObject, so these components must sit beside GameManager
		// or the fields stay null.
		playerManager = gameObject.GetComponent<PlayerManager>();
		playerDatabase = gameObject.GetComponent<PlayerDatabase>();
		placeDatabase = gameObject.GetComponent<PlaceDatabase>();
		equipManager = gameObject.GetComponent<EquipManager>();
		skillDatabase = gameObject.GetComponent<SkillDatabase>();
		effectDatabase = gameObject.GetComponent<EquipEffectDatabase>();
		skillLevelDatabase = gameObject.GetComponent<SkillLevelDatabase> ();
		trophyManager = gameObject.GetComponent<TrophyManager> ();
		rebirthManager = gameObject.GetComponent<RebirthManager> ();
		timer = gameObject.GetComponent<Timer> ();
	}

	// Use this for initialization
	void Start()
	{
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		SoomlaStore.Initialize (new DiamondAssets ());
		// ファイルは存在するが、中身が読めるjsonファイルでないとエラー
		if (System.IO.File.Exists (GameDataManager.path)) {
			// Order matters: loading sets timer.baseTime, RewardHouchi measures the absence from
			// it and resets it, the restored flags set the volumes, and Save writes the refreshed
			// time back.
			LoadFromSavedata ();
			RewardHouchi ();
			// bgmVolume
			if (bgmOn) {
				CommonCtrl.instance.bgmAudioSource.volume = 1f;
			} else {
				CommonCtrl.instance.bgmAudioSource.volume = 0f;
			}
			// seVolume
			if (seOn) {
				SoundManager.instance.audioSource.volume = 1f;
				CommonCtrl.instance.seAudioSource.volume = 1f;
			} else {
				SoundManager.instance.audioSource.volume = 0f;
				CommonCtrl.instance.seAudioSource.volume = 0f;
			}
			Save ();
		} else {
			// New game: the clock starts now, with one hero from GenerateWithPosition(1, 0), place
			// 1 with place 0 counted as cleared, no trophies, 5 diamonds, three starter items and
			// then the tutorial.
			timer.SetBaseTimeFromNow ();
			language = LocalizeManager.GetSystemLanguage ();
			playerManager.AddPlayer (playerDatabase.GenerateWithPosition (1, 0));
			placeId = 1;
			cleardPlaceId = new HashSet<int> ();
			cleardPlaceId.Add (0);
			trophyManager.trophy = new HashSet<int> ();
			StoreInventory.GiveItem (DiamondAssets.CURRENCY_ID, 5);
			GiveFirstEquips ();
			CommonCtrl.instance.ShowTutorial ();
		}
		BattleCtrl.StartBattle ();
	}


	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		CommonCtrl.instance.CreateNotification (LocalizeManager.FindUIText ("purchase_diamond_nortification"));
	}

	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
		BattleCtrl.instance.InitStats ();
	}

	void OnApplicationQuit()
	{
		timer.SetBaseTimeFromNow ();
		Save ();
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// Going to the background stamps the time and saves; returning pays the reward for the
		// time away.
		if (pauseStatus) {
			timer.SetBaseTimeFromNow ();
			Save ();            
		} else {
			RewardHouchi ();
		}
	}


	//　セーブの時seBGMVolumeを保存
	public void Save()
	{
		GameDataContainer gmdata = new GameDataContainer ();
		gmdata.PlayerManager (playerManager);
		gmdata.EquipManager (equipManager);
		gmdata.datetime = timer.GetCurrentTime ();
		gmdata.placeId = placeId;
		gmdata.language = language;
		// Sets are stored as lists and rebuilt as HashSet on load, so duplicates cannot survive a
		// reload.
		gmdata.cleardPlaceId = cleardPlaceId.ToList ();
		gmdata.trophy = trophyManager.trophy.ToList ();
		gmdata.autoSell = autoSell;
		gmdata.bgmOn = bgmOn;
		gmdata.seOn = seOn;
		// The rebirth values are saved as rrp, el, ml and dl and read back under the same names.
		gmdata.rrp = rebirthManager.RemainRebirthPoint;
		gmdata.el = rebirthManager.expLevel;
		gmdata.ml = rebirthManager.moneyLevel;
		gmdata.dl = rebirthManager.dropLevel;
		GameDataManager.Save (gmdata);
	}

	void LoadFromSavedata ()
	{
		GameDataContainer gmdata = GameDataManager.ToObject<GameDataContainer> (GameDataManager.Read ());
		gmdata.InitPlayerManager (playerManager);
		equipManager.equips = gmdata.equips;
		//最大所持数
		equipManager.MaxNum = gmdata.maxEquipNum;
		timer.baseTime = gmdata.datetime;
		placeId = gmdata.placeId;
		language = gmdata.language;
		cleardPlaceId = new HashSet<int> (gmdata.cleardPlaceId);
		trophyManager.trophy = new HashSet<int> (gmdata.trophy);
		autoSell = gmdata.autoSell;
		bgmOn = gmdata.bgmOn;
		seOn = gmdata.seOn;
		rebirthManager.RemainRebirthPoint = gmdata.rrp;
		rebirthManager.expLevel = gmdata.el;
		rebirthManager.moneyLevel = gmdata.ml;
		rebirthManager.dropLevel = gmdata.dl;
	}

	// 経過時間から放置秒数を測り、文字情報としてpm.housiResultに代入するが、表示は（呼び出し元から）setActiveされたタイミングで行う
	void RewardHouchi()
	{
		// The reward is skipped when IsReachHouchiTime is false. Either way the base time is reset
		// next, so the same absence is never rewarded twice.
		if (timer.IsReachHouchiTime()) {
			playerManager.AddHouchiOrSkipResult(timer.GetHouchiMinutes(), true);
		}
		// 放置は全体のpause時間なのでここ
		timer.SetBaseTimeFromNow ();
	}

	void GiveFirstEquips()
	{
		// Starter equipment ids 1, 40 and 80; BattleCtrl.instance must already exist.
		equipManager.Add(BattleCtrl.instance.equipDatabase.Generate(1));
		equipManager.Add(BattleCtrl.instance.equipDatabase.Generate(40));
		equipManager.Add(BattleCtrl.instance.equipDatabase.Generate(80));
	}
}
