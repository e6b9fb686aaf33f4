/*
 * Runs one automatic battle after another as a state machine driven from Update. START builds the
 * scene, copies the player party, spawns enemies or a pending boss with their visuals, and hands
 * off to a coroutine. TURNINIT, ACTPLAYER and ACTENEMY then alternate single actions between the
 * two sides. Each action runs in DoAct while the state sits in WAIT until the coroutine writes the
 * next state. WIN or LOSE record rewards through the player manager, and WaitNextBattle later
 * returns the machine to START, so battles repeat without input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BattleCtrl : MonoBehaviour {
	/// <summary>
	/// Delays in seconds for the coroutines: WAIT_START before characters move in, WAIT_MOVE
	/// between each character's entry, WAIT_AFTERMOVE after entry and after each action,
	/// WAIT_ENDMOVE between post-battle moves, and WAIT_END before the next battle starts.
	/// </summary>
	private const float WAIT_START = 2.0f;
	private const float WAIT_MOVE = 0.2f;
	private const float WAIT_AFTERMOVE = 1.0f;
	private const float WAIT_ENDMOVE = 0.3f;
	private const float WAIT_END = 5.0f;
	//CharacterPersonaを生成する親
	public List<GameObject> playerFormations;
	public List<GameObject> enemyFormations;
	public GameObject personaPrefab;
	public Text levelText,expText,moneyText,expRateText,moneyRateText,placeText,nextPlaceText,totalStrength;
	public Text diamondText;
	public Image expGauge;
	public Text resultExpText, resultMoneyText;
	public GameObject houchiResult;
	[HideInInspector]
	public HouchiResult houchiResultScript;
	private BattleLogManager battleLogManager;
	private Text battleLog;

	/// <summary>
	/// Single instance kept by Awake; a second BattleCtrl that wakes while one exists destroys its
	/// own GameObject.
	/// </summary>
	public static BattleCtrl instance = null;
	private PlayerManager playerManager;
	public EquipDatabase equipDatabase;
	/// <summary>
	/// Seconds since the current battle began: reset by InitBattleTimer in START and advanced every
	/// frame in Update.
	/// </summary>
	public float CurrentTime {
		get;
		set;
	}

	private void Awake () {
		if (instance == null) {
			instance = this;
		}else if(instance != this){
			print("UNEXPECTED");
			Destroy(gameObject);
		}
		// Both components are looked up on this same GameObject, so they must be attached beside
		// BattleCtrl.
		equipDatabase = gameObject.GetComponent<EquipDatabase>();
		houchiResultScript = gameObject.GetComponent<HouchiResult>();
	}

	//ゲームのシーンが読み込まれた時に実行される。Awakeの後に呼ばれる
	private void Start () {
		battleLog = GameObject.Find("LogText").GetComponent<Text>();
		if(battleLog == null){
			print("Not found LogText");
		}
		battleLogManager = gameObject.GetComponent<BattleLogManager>();
		playerManager = GameManager.playerManager;
		// Clears the boss id held by this controller; a pending boss stays in GameManager.bossId
		// until InitEnemies takes it.
		bossId = -1;
	}

	//Updateはフレーム更新の前に実行される
	void Update(){
		CurrentTime += Time.deltaTime;

		//バトルの状態を見て処理を分岐する。このコードの真ん中辺に実際の処理をかいてある。
		switch(currentState){
			case BattleStates.START:
			InitExpGauge();
			InitStats();
			// START runs in a single frame. It refreshes the HUD, swaps the background through the
			// scene animator and shows a boss alert when GameManager.bossId is set. It also
			// destroys every object tagged CharacterPersona so the previous battle's visuals do
			// not stay on screen.
			Place nextPlace = GameManager.placeDatabase.FindPlace(GameManager.placeId);
			battleScene = battleSceneAnim.GetComponent<BattleScene>();
			battleScene.NextBackground = nextPlace.Background;
			battleSceneAnim.SetTrigger("MoveNextBattle");
			if(GameManager.bossId==-1){
				battleInfoAnim.SetTrigger("WordMove");
			}else{
				battleInfoAnim.SetTrigger("EncountBoss");
				SoundManager.instance.Alert();
			}
			battleInfoAnim.SetBool("NextPlace", false);
			GameObject[] personas = GameObject.FindGameObjectsWithTag("CharacterPersona");
			foreach(var chara in personas){
				Destroy(chara);
			}
			placeText.text = nextPlace.LocalizedName();
			InitBattleTimer();
			InitPlayers();
			InitEnemies();
			// The reset runs after both character lists exist, giving every combatant full HP and
			// BaseMorale 75 for this battle.
			InitHitpointAndMorale(players);
			InitHitpointAndMorale(enemies);
			currentTurnNum = 1;
			// The state is parked in WAIT before the coroutine starts, so Update does nothing
			// until WaitBattleStart sets TURNINIT.
			currentState = BattleStates.WAIT;
			StartCoroutine("WaitBattleStart");
			break;
			case BattleStates.TURNINIT:
			currentTurnNum++;
			// Action orders are rebuilt each turn from living characters only, sorted by position.
			playerActOrder = InitActList(players);
			enemyActOrder = InitActList(enemies);
			currentState = BattleStates.ACTPLAYER;
			break;
			case BattleStates.ACTPLAYER:
			// WAIT is set first so the next frame cannot start a second action. DoAct later writes
			// ACTENEMY, or WIN or LOSE on a wipeout. An empty player queue goes straight to the
			// enemy side.
			currentState = BattleStates.WAIT;
			if(playerActOrder.Count <= 0){
				currentState = BattleStates.ACTENEMY;
			}else{
				StartCoroutine(DoAct(playerActOrder[0], BattleStates.ACTENEMY));
				playerActOrder.RemoveAt(0);
			}
			break;
			case BattleStates.ACTENEMY:
			currentState = BattleStates.WAIT;
			// When the enemy queue is empty, the turn ends only if the player queue is also empty.
			// Otherwise the remaining players keep acting, so the larger side takes its extra
			// actions at the end of the turn.
			if(enemyActOrder.Count <= 0){
				if(playerActOrder.Count <= 0){
					currentState = BattleStates.TURNINIT;
				}else{
					currentState = BattleStates.ACTPLAYER;
				}
			}else{
				StartCoroutine(DoAct(enemyActOrder[0], BattleStates.ACTPLAYER));
				enemyActOrder.RemoveAt(0);
			}
			break;
			case BattleStates.WAIT:
			break;
			case BattleStates.WIN:
			// Time passed along with the rewards: the summed delays are 2+2+1+0.3+5+5 = 15.3
			// seconds after the current battle time.
			float expectedEnd = CurrentTime + WAIT_START + WAIT_START + WAIT_AFTERMOVE + WAIT_ENDMOVE + WAIT_END + WAIT_END;
			int finalExp = CalculateExperience();
			int finalMoney = CalculateMoney();
			PrintLog(LocalizeManager.FindUIText("win")+ " "+LocalizeManager.FindUIText("experience") + "<color=blue>" + finalExp + "</color> "+LocalizeManager.FindUIText("money")+"<color=blue>" + finalMoney+"</color>");
			GameManager.playerManager.StockBattleResult(finalExp, finalMoney, expectedEnd);
			// Drops are rolled once for this battle's enemies, then each item is added or
			// auto-sold by GetItem.
			var getItemList = ItemDrop(enemies);
			foreach (var item in getItemList) {
				GetItem(item);
			}
			if(bossId != -1){
				// A true result from Add is treated as the first clear of this boss. The diamond
				// is paid on a first clear before rebirth, and after rebirth only for boss ids 65
				// and above.
				var isFirstTimeBoss = GameManager.cleardPlaceId.Add(bossId);
				if(isFirstTimeBoss){
					if(!GameManager.rebirthManager.Rebirthed() || bossId >= 65){
						GameManager.playerManager.AddDiamond(1);
						PrintLog(LocalizeManager.FindUIText("get_diamond")+"1");
					}
					GameManager.trophyManager.Clear(TrophyData.FIRST_BOSS_KILL);
					if(bossId==15 && !GameManager.rebirthManager.Rebirthed()){
						OpenReview();
					}else if(bossId==37){
						GameManager.trophyManager.Clear(TrophyData.HELL_CLEAR);
					}else if(bossId==64){
						GameManager.trophyManager.Clear(TrophyData.VOLCANO_CLEAR);
					}else if(bossId==84){
						GameManager.trophyManager.Clear(TrophyData.GAME_CLEAR);
					}
				}
				battleInfoAnim.SetTrigger("WinBoss");
				// Resetting to -1 makes the next START a normal battle unless GameManager.bossId
				// is set again.
				bossId = -1;
			}
			InitExpGauge();
			InitStats();
			StartCoroutine("WaitNextBattle");
			currentState = BattleStates.END;
			break;
			case BattleStates.LOSE:
			resultExpText.text = "0";
			resultMoneyText.text = "0";
			// A loss stocks a zero result with a zero end time. The boss id is dropped so the next
			// battle is a normal one.
			GameManager.playerManager.StockBattleResult(0, 0, 0);
			PrintLog(LocalizeManager.FindUIText("lose"));
			CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("lose_battle"));
			bossId = -1;
			StartCoroutine("WaitNextBattle");
			InitStats();
			currentState = BattleStates.END;
			break;
			case BattleStates.END:
			break;
		}
	}

	public void InitStats(){
		levelText.text = playerManager.Level.ToString();
		moneyText.text = Enhancer.WithComma(playerManager.Money);
		expText.text = Enhancer.WithComma(playerManager.NextLevelExpFromCurrent());
		// Averages from CalcAverageBattleResult(3600) are shown as per-hour rates; Key is
		// experience and Value is money.
		expRateText.text = "<color=yellow>"+ Enhancer.WithComma(playerManager.CalcAverageBattleResult(3600).Key) + "/h</color>";
		moneyRateText.text = "<color=yellow>"+ Enhancer.WithComma(playerManager.CalcAverageBattleResult(3600).Value) + "/h</color>";
		totalStrength.text = Enhancer.WithComma(playerManager.TotalStrength());
		diamondText.text = Enhancer.WithComma(Soomla.Store.StoreInventory.GetItemBalance(DiamondAssets.CURRENCY_ID));
	}
	
	/// <summary>
	/// Called from outside to begin the loop; the next Update runs the START branch.
	/// </summary>
	public static void StartBattle(){
		currentState = BattleStates.START;
	}
	
	/*InitPlayersメソッド**********************
	 * playersリストにPlayerインスタンスを格納して
	 * CharacterPersonaオブジェクトを生成し、
	 * playerFormationsの子オブジェクトにする
	 * 引数：なし
	 * 返り値：なし。
	 * *****************************************/
	private void InitPlayers(){
		if(playerManager == null){
			Application.LoadLevel("start");
		}
		//ディープコピー
		string players_json = GameDataManager.ToJson(playerManager.Starter());
		var playersWork = GameDataManager.ToObject<List<Player>>(players_json);
		players = new List<BaseCharacter>();
		foreach (BaseCharacter player in playersWork) {
			players.Add(player);
		}
		InitCharacterPersona(personaPrefab, players, playerFormations, "Players");
	}

	/*InitEnemiesメソッド**********************
	 * enemiesリストにEnemyインスタンスを格納して
	 * CharacterPersonaオブジェクトを生成し、
	 * enemyFormationsの子オブジェクトにする
	 * 引数：なし
	 * 返り値：なし
	 * *****************************************/
	private void InitEnemies(){
		if(GameManager.bossId == -1){
			enemies = GameManager.placeDatabase.GenerateRandomEnemies(GameManager.placeId, 5, 3);
			// Each random enemy takes the position at its own index, so the position list needs at
			// least as many entries as there are enemies.
			var positions = Toolbox.RandomPosition();
			var i = 0;
			foreach (var enemy in enemies) {
				enemy.Position = positions[i];
				i++;
			}
		}else{	//ボス戦時
			bossId = GameManager.bossId;
			// The pending boss id is consumed here. It is copied to this controller for the WIN
			// branch and cleared in GameManager, so only one battle uses it.
			GameManager.bossId = -1;
			enemies = GameManager.placeDatabase.GenerateBoss(bossId);
		}

		//CharacterPersonaオブジェクトを生成してenemyFormationの子オブジェクトにする
		string boss = string.Empty;
		foreach (var enemy in enemies) {
			boss += enemy.LocalizedName() + " ";
		}
		PrintLog(LocalizeManager.FindUIText("encounter")+ boss);
		InitCharacterPersona(personaPrefab, enemies, enemyFormations, "Enemies");
	}

	/*InitCharacterPersonaメソッド*******************
	 * リストで受け取ったCharacterをそれぞれのCharacterPersonaオブジェクトに格納し、
	 * 引数で受け取ったFormationにプレイヤーはPlayerFormation、敵はEnemyFormation
	 * の子として生成する
	 * 引数：CharaterPersonaのPrefab,Characterのリスト,Formationのリスト,画像フォルダ名
	 * 返り値：なし
	 * ********************************************************/
	void InitCharacterPersona(GameObject personaPrefab, List<BaseCharacter> characters ,List<GameObject> formations , string imageNamePrefix){
		foreach(BaseCharacter character in characters){
			GameObject p = Instantiate(personaPrefab);
			// Position indexes the formations list directly, so every character's Position must be
			// a valid slot index. Passing false keeps the prefab's local layout under the new
			// parent.
			p.transform.SetParent(formations[character.Position].transform, false);
			p.GetComponent<CharacterPersona>().characterImage.sprite = Resources.Load<Sprite>(imageNamePrefix+"/"+character.Image);
			 //敵キャラの場合、Scaleを修正する
			if(character.GetType() == typeof (Enemy)){
				Enemy enemy = (Enemy) character;
				var scale = (float)enemy.Size;
			  p.transform.localScale = new Vector3(scale,scale,1);
			}
			// The character keeps a reference to its visual object, which DoAct, CalculateDamage
			// and the coroutines use for animation and effects.
			character.SetCharaterGO(p);
		}
	}
	//全登場人物の体力を最大体力に、モラルを75にセット
	void InitHitpointAndMorale(List<BaseCharacter> characters){
		foreach (var chara in characters) {
			chara.CurrentHP = chara.TotalHP;
			chara.BaseMorale = 75;
		}
	}

	/*InitActListメソッド*****************************
	 * 行動順を位置に応じて並べ替える。
	 * 引数：PlayerかEnemyのリスト
	 * 返り値：List<Character> 行動順に並び変えられたList
	 * *********************************************/
	List<BaseCharacter> InitActList(List<BaseCharacter> characters){
		//まずは基本の行動順でソート
		var result = characters.OrderBy(character => GetAttackOrder(character.Position)).ToList();
		//HPが0の人をリストから削除
		result.RemoveAll(character => !character.IsAlive());
		return result;
	}
		

	/*DoActメソッド**********************************
	 * attackerに指定されたCharacterの行動を決め、実行する
	 * ターゲットはTarget.DecideTargetによって決定される
	 * 引数：attacker(この番アクションするPlayerかEnemy)、nextState(行動後の状態)
	 * ************************************************/
	IEnumerator DoAct(BaseCharacter attacker, BattleStates nextState){
		//_attackerタイプと反対側のList(敵陣の場合は味方）を取らないといけないのでこのような処理
		List<BaseCharacter> targets = DecideTargetsType(attacker);
		Vector3 basePosition = attacker.GetCharacterGO().transform.position;
		//ダメージを計算する
		CalculateDamage(attacker, targets);
		//攻撃側のステータス異常（スタンとか）の効果時間を減らす
		var keyList = new List<Status.Effect>(attacker.effect.Keys);
		foreach (Status.Effect key in keyList) {
			attacker.effect[key]--;
			if(attacker.effect[key] <= 0){
				attacker.effect.Remove(key);
			}
		}
		//倒したキャラクターを行動画面から削除
		playerActOrder.RemoveAll(player => !player.IsAlive());
		enemyActOrder.RemoveAll(enemy => !enemy.IsAlive());
		//全滅判定
		if(IsAllDie(targets)){
			// The first target's type decides the result: all players dead is a loss and all
			// enemies dead is a win. The coroutine ends at once without restoring the attacker's
			// position.
			if(targets[0].GetType() == typeof (Player)){
				currentState = BattleStates.LOSE;
			}else if(targets[0].GetType() == typeof (Enemy)){
				currentState = BattleStates.WIN;
			}else{
				print("UNEXPECTED TYPE");
				currentState = BattleStates.END;
			}
			yield break;
		}else{
			yield return new WaitForSeconds(WAIT_AFTERMOVE);
			// The position is restored after the wait so an attack animation that moved the object
			// does not leave it displaced.
			attacker.GetCharacterGO().transform.position = basePosition;
			currentState = nextState;
		}
	}
	/// <summary>
	/// Resolves one action against the targets chosen by Target.DecideTarget, applying damage,
	/// status effect, HP bar, animation and log for each. A stunned attacker still goes through
	/// every target but deals 0 and its skill is not used, though JudgeActiveSkill may already have
	/// spent its morale. Every action, stunned or not, adds 25 BaseMorale at the end.
	/// </summary>
	void CalculateDamage(BaseCharacter attacker, List<BaseCharacter> targets){
		//スタンしてたら何もしない
		if(attacker.effect.ContainsKey(Status.Effect.STUN)){
		}else if(attacker.GetType() == typeof (Player)){
			attacker.GetCharacterGO().GetComponent<CharacterPersona>().TriggerPlayerAttack();
		}else{
			attacker.GetCharacterGO().GetComponent<CharacterPersona>().TriggerEnemyAttack();
		}
		ActiveSkill skill = JudgeActiveSkill(attacker);
		foreach (BaseCharacter defender in Target.DecideTarget(attacker, targets, skill)) {
			double mul = 1.0;
			Status.Effect effect = Status.Effect.NONE;
			if(skill != null && !attacker.effect.ContainsKey(Status.Effect.STUN)){
				mul = skill.DamageMultiplier;
				attacker.GetCharacterGO().GetComponent<CharacterPersona>().DisplaySkill(skill);
				effect = skill.statusEffect;
			}
			// Defence counts at 1/2.4 of TotalDefence, and anything above 500 counts at a third.
			// For example, TotalDefence 1500 gives 625, then 500 + 125/3 = 541. DEFENCEDOWN halves
			// this and DEFENCEUP doubles it.
			int defence = (int)(defender.TotalDefence / 2.4);
			//防御力が正規収束値付近で頭打ちにならないようにする
			if(defence > 500){
				defence = 500 + (defence-500)/3;
			}
			if(defender.effect.ContainsKey(Status.Effect.DEFENCEDOWN)){
				PrintLog(defender.LocalizedName()+"ha defencedown:"+defender.effect[Status.Effect.DEFENCEDOWN]);
				defence /= 2;
			}
			if(defender.effect.ContainsKey(Status.Effect.DEFENCEUP)){
				PrintLog(defender.LocalizedName()+"ha defenceup:"+defender.effect[Status.Effect.DEFENCEUP]);
				defence *= 2;
			}
			
			// Damage never falls below 1 before modifiers. For example, power 1000 with a 1.5
			// skill multiplier against 541 defence gives 959.
			int damage = Mathf.Clamp((int)(mul * attacker.TotalPower) - defence, 1, int.MaxValue);
			// Power up or down is applied before the hit is shown, so the number shown is the HP lost.
			if(attacker.effect.ContainsKey(Status.Effect.POWERDOWN)){
				PrintLog(attacker.LocalizedName()+"ha powerdown:"+attacker.effect[Status.Effect.POWERDOWN]);
				damage /= 2;
			}
			if(attacker.effect.ContainsKey(Status.Effect.POWERUP)){
				PrintLog(attacker.LocalizedName()+"ha powerup:"+attacker.effect[Status.Effect.POWERUP]);
				damage *= 2;
			}
			if(attacker.effect.ContainsKey(Status.Effect.STUN)){
				damage = 0;
				PrintLog(attacker.LocalizedName()+LocalizeManager.FindUIText("stun"));
			}else if(ProbabilityCalculator.Judge(defender.TotalEvade)){
				SoundManager.instance.Evade();
				damage = 0;
				defender.GetCharacterGO().GetComponent<CharacterPersona>().TriggerAttackedEvade(damage, defender.IsPlayer);
				PrintLog(defender.LocalizedName() + LocalizeManager.FindUIText("evade"));
			}else if(ProbabilityCalculator.Judge(defender.TotalGuard)){
				SoundManager.instance.Guard();
				damage /= 2;
				defender.GetCharacterGO().GetComponent<CharacterPersona>().TriggerAttackedGuard(damage, defender.IsPlayer);
				defender.AddStatusEffect(effect);
				PrintLog(defender.LocalizedName()+LocalizeManager.FindUIText("guard"));
			}else{
				SoundManager.instance.AttackRandom();
				defender.GetCharacterGO().GetComponent<CharacterPersona>().TriggerAttacked(damage);
				defender.AddStatusEffect(effect);
			}
			// HP is floored at 0 and never raised, since the upper bound is the current HP.
			defender.CurrentHP = Mathf.Clamp(defender.CurrentHP - damage, 0, defender.CurrentHP);
			defender.GetCharacterGO().GetComponent<CharacterPersona>().SetHealthbarLength(defender.CurrentHP, defender.TotalHP);
			if(attacker.effect.ContainsKey(Status.Effect.STUN)){
			}else if(skill == null){
				PrintLog("<color=blue>" + attacker.LocalizedName() + "</color>"+ LocalizeManager.FindUIText("attack") + "<color=red>" + defender.LocalizedName()+"</color> "+damage + LocalizeManager.FindUIText("damage"));
			}else{
				PrintLog("<color=blue>" + attacker.LocalizedName() + "</color>"+ LocalizeManager.FindUIText("skill") + "("+skill.LocalizedName()+"):<color=red>" + defender.LocalizedName() + "</color> "+damage + LocalizeManager.FindUIText("damage"));
			}
			if(!defender.IsAlive()){
				defender.GetCharacterGO().GetComponent<CharacterPersona>().TriggerDeath();
				PrintLog(LocalizeManager.FindUIText("death") + defender.LocalizedName());
			}
		}
		attacker.BaseMorale += 25;
	}

	/*****************
	 * Morale(士気)が100ならアクティブスキルを返す
	 ****************/
	private ActiveSkill JudgeActiveSkill(BaseCharacter attacker){
		if(attacker.TotalMorale >= 100
				 && attacker.TotalMorale >= 0){
			attacker.BaseMorale = 0;
			return attacker.activeSkill;
		}else{
			return null;
		}
	}
	/*バトル実行中に使われる際のタイマー**********************/
	//バトルタイマーを初期化する
	private void InitBattleTimer(){
		CurrentTime = 0;
	}
	//バトル前待機ののコルーチン
	IEnumerator WaitBattleStart(){
		yield return new WaitForSeconds(WAIT_START);
		foreach (BaseCharacter player in players) {
			player.GetCharacterGO().GetComponent<Animator>().SetTrigger("StartMoveBattlePosition");
			yield return new WaitForSeconds(WAIT_MOVE);
		}
		foreach (BaseCharacter enemy in enemies) {
			enemy.GetCharacterGO().GetComponent<Animator>().SetTrigger("StartMoveEnemyPosition");
			yield return new WaitForSeconds(WAIT_MOVE);
		}
		yield return new WaitForSeconds(WAIT_AFTERMOVE);
		currentState = BattleStates.TURNINIT;
	}
	//勝利時の次バトルまでの待機のコルーチン
	IEnumerator WaitNextBattle(){
		battleInfoAnim.SetTrigger("Result");
		foreach (BaseCharacter player in players) {
			yield return new WaitForSeconds(WAIT_ENDMOVE);
			player.GetCharacterGO().GetComponent<Animator>().SetTrigger("MoveAfterBattlePosition");
		}
		yield return new WaitForSeconds(WAIT_END);
		currentState = BattleStates.START;
	}
	//装備のドロップ
	public List<BaseEquip> ItemDrop(List<BaseCharacter> enemyList){
		List<BaseEquip> dropList = new List<BaseEquip>();

		foreach (Enemy enemy in enemyList) {
			foreach (var drop in enemy.DropItem) {
				if(ProbabilityCalculator.Judge(GameManager.playerManager.TotalDropRate() * drop.Value)){
					var item = equipDatabase.Generate(drop.Key);
					item.AddMagicEffect(ProbabilityCalculator.DecideRarity());
					dropList.Add(item);

				}

			}
		}

		return dropList;

	}

	//装備のドロップ、はやおわレート100以上の時に使用
	public List<BaseEquip> ShortItemDrop(List<BaseCharacter> enemyList, int battleNum){
		List<BaseEquip> dropList = new List<BaseEquip>();
		int killAdjust = 50;
		if (battleNum >= 100) {
			battleNum /= killAdjust;
		} else {
			killAdjust = 1;
		}
		foreach (Enemy enemy in enemyList) {
			for(int i=0;i<battleNum;i++){
				foreach (var drop in enemy.DropItem) {
					double DropProbability = GameManager.playerManager.TotalDropRate() * drop.Value * killAdjust;
					if(ProbabilityCalculator.Judge(DropProbability)){
						var item = equipDatabase.Generate(drop.Key);
						item.AddMagicEffect(ProbabilityCalculator.DecideRarity());
						dropList.Add(item);
					}					
				}
			}
		}
		return dropList;		
	}

	//ショートカットするためのメソッド
	public bool GetItem(BaseEquip equip){
		//所持数超過するならオートセル
		if(AutoSelled(equip)){
			GameManager.equipManager.Sell(equip);
			return false;
		}else{
			if(!GameManager.equipManager.Add(equip)){
				return false;
			}else{
				return true;
			}
		}
	}

	/// <summary>
	/// True only when the auto-sell setting is 1 and the item's Rarity is 0.
	/// </summary>
	private bool AutoSelled(BaseEquip e){
		if(GameManager.autoSell==1){
			if(e.Rarity==0){
				return true;
			}
		}
		return false;
	}
	/*CalculateExperienceメソッド**************
	 * 勝利時の経験値を計算してプレイヤーに加える
	 * *****************************************/
	private int CalculateExperience(){
		int exp = 0;
		foreach (Enemy character in enemies) {
			exp += character.Experience;
		}
		var finalExp = (int) (exp * GameManager.playerManager.TotalExpMod());
		playerManager.AddExperienceAndSetLevel(finalExp);
		resultExpText.text = finalExp.ToString();
		return finalExp;
	}

	//獲得したお金
	private int CalculateMoney(){
		int money = 0;
		foreach (Enemy character in enemies) {
			money += character.Money;
		}
		var finalMoney = (int) (money * GameManager.playerManager.TotalMoneyMod());
		playerManager.Money += finalMoney;
		resultMoneyText.text = finalMoney.ToString();
		return finalMoney;
	}
		

	/*DecideTargetsTypeメソッド*************************
	 * 引数のattackerのタイプから、attackerから見て敵の方
	 * をしているCharacterタイプを返す
	 * ex.) Playerの時はEnemyを、EnemyのときはPlayerを返す
	 * 引数：attacking…行動キャラクター
	 * 返り値：相手がプレイヤーかエネミーかを表すList
	 * **************************************/
	List<BaseCharacter> DecideTargetsType(BaseCharacter attacker){
		System.Type c = attacker.GetType();
		if(c == typeof (Player)){
			return enemies;
		}else if(c == typeof (Enemy)){
			return players;
		}else{
			print("UNEXPECTED attacker Type");
			return null;
		}
	}
	/// <summary>
	/// Also true for an empty list, since the loop then never finds a living target.
	/// </summary>
	bool IsAllDie(List<BaseCharacter> targets){
		foreach (BaseCharacter target in targets) {
			if(target.IsAlive()){
				return false;
			}
		}
		return true;
	}

	/*この戦闘のState（状態）を宣言する****************************/
	enum BattleStates{START, TURNINIT, ACTPLAYER, ACTENEMY, WAIT, LOSE, WIN, END};
	/// <summary>
	/// Static so StartBattle can change it without an instance; every BattleCtrl reads the same
	/// state.
	/// </summary>
	static BattleStates currentState;

	int currentTurnNum;

	/// <summary>
	/// Id of the boss in the current battle, or -1 in a normal battle.
	/// </summary>
	int bossId;	


	List<BaseCharacter> playerActOrder;

	List<BaseCharacter> enemyActOrder;

	//データベースから取得したキャラクターを格納するリスト
	List<BaseCharacter> players;
	List<BaseCharacter> enemies;

	/*戦闘シーンを演出する*********************/
	public Animator battleSceneAnim, battleInfoAnim;
	private BattleScene battleScene;

	public GameObject statusEffectGO;
	//戦闘のログを出力
	public void PrintLog(string content){
		battleLogManager.Push(content);
	}

	//はやくおわるボタンを押したときの処理
	public void SkipBattle(int elapseMin){
		if(!GameManager.playerManager.IsMaxBattleStock()){
			return;
		}
		if(GameManager.playerManager.AggregateBattleResult() == null){
			CommonCtrl.instance.CreateNotification("Error: Need 1 win");
			return;
		}
		if(GameManager.playerManager.SpentDiamond(1)){
		playerManager.AddHouchiOrSkipResult(elapseMin, false);
		GameManager.trophyManager.Clear(TrophyData.SKIP_1);
		GameManager.instance.Save();
		}
	}

	//経験値ゲージを再描画
	public void InitExpGauge(){
		// Image.fillAmount clamps to 0–1, so RemainLvup is shown within that range.
		expGauge.fillAmount = playerManager.RemainLvup();
	}

	/// <summary>
	/// Maps grid positions to an acting order of 0, 3, 6, then 1, 4, 7, then 2, 5, 8.
	/// </summary>
	int GetAttackOrder(int position){
		switch(position){
	      case 0:
	      return 1;
	      case 3:
	      return 2;
	      case 6:
	      return 3;
	      case 1:
	      return 4;
	      case 4:
	      return 5;
	      case 7:
	      return 6;
	      case 2:
	      return 7;
	      case 5:
	      return 8;
	      case 8:
	      return 9;
	      default:
	      print("UNEXPECETD");
	      return -1;
	    }
	}

	/// <summary>
	/// Chains two confirm panels: OK on the first opens the second. OK on the second opens a
	/// platform-specific URL on Android or iPhone and adds 5 diamonds on any platform.
	/// </summary>
	void OpenReview(){
		CommonConfirmPanel ccp1 = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("review_1"));
		ccp1.OKButton.onClick.AddListener(delegate {
			CommonConfirmPanel ccp2 = CommonCtrl.instance.ShowConfirm(LocalizeManager.FindUIText("review_2"));
			ccp2.OKButton.onClick.AddListener(delegate {
				if(Application.platform == RuntimePlatform.Android){
					Application.OpenURL("market://details?id=YOUR_PACKAGE_ID");
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
					Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_STORE_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
				}
				GameManager.playerManager.AddDiamond(5);
			});
		});
	}
}
