/*
 * Keeps the player's saved profile in memory and in PlayerPrefs, and tracks the state of each run.
 * The profile holds owned players, pets, items, stages, quests, money, achievements, records and
 * the current selection, stored as LitJson strings. Start sets the static instance, initializes
 * the config tables, loads the profile, writes it back, and registers handlers for the Run,
 * Relive, Exit and Ready statuses. On Run a new Gamer is built from the selected player and pet;
 * during the run it collects gold, distance, treasure and life and reports progress to
 * CheckObjective. On Exit rewards are rolled, the score is computed, money, items and stage
 * results are credited, and the whole profile is saved.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

using Random = UnityEngine.Random;


public class DataManager : IManager
{
	/// <summary>
	/// Holds one run's counters and stat modifiers. Its constructor reads DataManager.instance and
	/// its config tables, so it can only be built after Start has run.
	/// </summary>
	public class Gamer
	{
		private int m_gold = 0;
		private float m_distance = 0;
		private float tips_distance = 0;
		private int m_treasure_num = 0;
		private int m_score = 0;
		private int m_add_score = 0;
		private int m_life = 0;
		private int init_life = 0;
		private int reward_gold = 0;
		private Item rewardItem = new Item ();

		/// <summary>
		/// The constructor fills this with every ModifyStateType value, so GetState finds an entry
		/// for each type.
		/// </summary>
		private Dictionary<ModifyStateType,ModifyState> modify_states = new Dictionary<ModifyStateType, ModifyState> ();

		/// <summary>
		/// Builds each stat in four steps: start neutral, set base values, apply the player-level
		/// modifier, then apply the pet-level modifiers. TotalValue is (Base + Add) * Mul. For
		/// example, base 10, an Add of 5 and a Mul entry of 0.5 give (10 + 5) * 1.5 = 22.5.
		/// </summary>
		public Gamer (Custom custom)
		{
			foreach(ModifyStateType smt in Enum.GetValues(typeof(ModifyStateType)))
			{
				// Mul starts at 1 and Mul modifiers are added to it, so a modifier of 0.2 becomes
				// a factor of 1.2.
				modify_states.Add (smt, new ModifyState { BaseValue = 0f, AddValue = 0f, MulValue = 1f });
			}
			foreach (BaseStateDataEntry bs in DataManager.instance.baseStateData.GetAll ())
			{
				ModifyState mm = null;
				if (modify_states.TryGetValue (bs.stateType, out mm))
				{
					// This assigns rather than adds, so if two base entries share a type, the
					// later one wins.
					mm.BaseValue = bs.stateValue;
				}
			}
			// GetPlayerLevel returns 0 for a player that isn't owned.
			int pl_level = DataManager.instance.GetPlayerLevel (custom.selectPlayer);
			PlayerLevelDataEntry pld = PlayerLevelData.GetData (custom.selectPlayer, pl_level);
			// A player level with no row (e.g. an unowned player at level 0) gives no modifier and
			// no life.
			ModifyStateDataEntry pmd = pld == null ? null : DataManager.instance.modifyStateData.GetData (pld.modifyEntry);
			ModifyState pms = null;
			if (pld != null && pmd != null && modify_states.TryGetValue (pmd.stateType, out pms) )
			{
				if (pmd.calType == ModifyCalType.Add)
				{
					pms.AddValue += pmd.stateValue;
				}
				else if (pmd.calType == ModifyCalType.Mul)
				{
					pms.MulValue += pmd.stateValue;
				}
			}

			// With no pet selected or an unowned pet, the level is 0, and the pet applies
			// modifiers only if a row exists for that level.
			int pe_level = DataManager.instance.GetPetLevel (custom.selectPet);
			PetLevelDataEntry pel = PetLevelData.GetData (custom.selectPet, pe_level);
			if (pel != null)
			{
				// Every listed modifier id is applied in turn; ids with no table entry are
				// skipped.
				foreach (int id in pel.ModifyStateList)
				{
					ModifyStateDataEntry mmd = DataManager.instance.modifyStateData.GetData (id);
					if (mmd == null)
						continue;
					ModifyState mms = null;
					if (!modify_states.TryGetValue(mmd.stateType,out mms))
						continue;
					if(mmd.calType == ModifyCalType.Add)
					{
						mms.AddValue += mmd.stateValue;
					}
					else if(mmd.calType == ModifyCalType.Mul)
					{
						mms.MulValue += mmd.stateValue;
					}
				}
			}

			// TotalValue is computed only here, so changing Base, Add or Mul after construction
			// leaves it unchanged.
			foreach (ModifyState ms in modify_states.Values)
			{
				ms.TotalValue = (ms.BaseValue+ms.AddValue) * ms.MulValue;
			}
			// Without a player-level row, life stays 0 and ResetLife restores 0.
			if (pld != null)
			{
				m_life = pld.life;
				init_life = pld.life;
			}
		}

		/// <summary>
		/// Picks Feed or Multiply with equal chance, since the int Range excludes its maximum. The
		/// item count equals the treasure count. Each treasure adds 1 to 49 gold, so 3 treasures
		/// give between 3 and 147. reward_gold accumulates with +=, so ResetRewards must run
		/// between runs.
		/// </summary>
		public void RandomRewards()
		{
			int treasure = GetTreasureNum ();
			List<ItemID> list = new List<ItemID> ();
			list.Add (ItemID.Feed);
			list.Add (ItemID.Multiply);
			int rand = UnityEngine.Random.Range (0, list.Count);
			rewardItem.entry = (int)list [rand];
			rewardItem.count = treasure;
			for (int i = 0; i < treasure; i++)
			{
				reward_gold+=UnityEngine.Random.Range(1,50);
			}
		}
		public int GetRewardGold()
		{
			return reward_gold;
		}
		public void ResetRewardGold()
		{
			reward_gold = 0;
		}
		public Item GetRewardItem()
		{
			return rewardItem;
		}
		/// <summary>
		/// Clears both the item and the gold, so OnGameExit credits nothing extra when no rewards
		/// were rolled.
		/// </summary>
		public void ResetRewards()
		{
			rewardItem.entry = 0;
			rewardItem.count = 0;
			reward_gold = 0;
		}

		public void SetScore(int score)
		{
			m_score = score;
		}
		public void SetAddScore(int score)
		{
			m_add_score = score;
		}
		public int GetScore()
		{
			return m_score;
		}
		public int GetAddScore()
		{
			return m_add_score;
		}
		public int GetGold()
		{
			return m_gold;
		}
		/// <summary>
		/// Stores nothing in the Gamer; the time counts only toward a stage objective of this type.
		/// </summary>
		public void AddInvincibleTime(float time)
		{
			DataManager.instance.CheckObjective (ObjectiveType.AddInvincibleTime, time);
		}
		/// <summary>
		/// Distance counts toward this objective only while an InvincibleBuff is active.
		/// </summary>
		public void AddInvincibleDistance(float distance)
		{
			if (!RunnerController.instance.buffList.IsAffect<InvincibleBuff>())
				return;
			DataManager.instance.CheckObjective (ObjectiveType.AddInvincibleDistance, distance);
		}
		public void AddMagnetTime(float time)
		{
			DataManager.instance.CheckObjective (ObjectiveType.AddMagnetTime, time);
		}
		public void AddMagnetDistance(float distance)
		{
			if (!RunnerController.instance.buffList.IsAffect<MagnetBuff> ())
				return;
			DataManager.instance.CheckObjective (ObjectiveType.AddMagnetDistance, distance);
		}
		/// <summary>
		/// The total is updated before the event fires, so handlers read the new gold.
		/// </summary>
		public void AddGold(int gold)
		{
			m_gold += gold;
			GameMain.HandlerGameEvent (GameEvent.AddGold);
			DataManager.instance.CheckObjective (ObjectiveType.CollectCoin, gold);
		}
		/// <summary>
		/// Adds run distance and raises TipsDistance once each time the distance passes a new
		/// multiple of GlobalDefine.TipsDistance. The int cast applies to m_distance before the
		/// integer division. With a step of 1000, going from 1990 to 2010 moves from 1 to 2 steps,
		/// so one event fires and tips_distance becomes 2000. Crossing several multiples in one
		/// call still fires only one event.
		/// </summary>
		public void AddDistance(float distance)
		{
			this.m_distance += distance;
			GameMain.HandlerGameEvent (GameEvent.AddDistance);
			DataManager.instance.CheckObjective (ObjectiveType.RunDistance, distance );
			int distanceThousands = (int)m_distance/GlobalDefine.TipsDistance;
			int tippedThousands = (int)tips_distance/GlobalDefine.TipsDistance;
			if (distanceThousands > tippedThousands)
			{
				tips_distance = distanceThousands*GlobalDefine.TipsDistance;
				GameMain.HandlerGameEvent (GameEvent.TipsDistance);
			}
			// Each distance also counts toward the buff-distance objectives, which ignore it
			// unless their buff is active.
			AddInvincibleDistance (distance);
			AddMagnetDistance (distance);
		}
		public int GetTipsDistance()
		{
			return (int)tips_distance;
		}
		public int GetDistance()
		{
			return (int)m_distance;
		}
		public void ResetDistance()
		{
			m_distance = 0f;
			tips_distance = 0f;
		}
		public void ResetScore()
		{
			m_score = 0;
			m_add_score = 0;
		}
		public void AddTreasureNum(int num)
		{
			this.m_treasure_num += num ;
			GameMain.HandlerGameEvent (GameEvent.AddTreasure);
		}
		public int GetTreasureNum()
		{
			return this.m_treasure_num;
		}
		public void ResetTreasureNum()
		{
			this.m_treasure_num = 0;
		}
		/// <summary>
		/// No damage is taken in god mode or before the guide is passed.
		/// </summary>
		public void ReduceLife(int life)
		{
			if (GameMain.IsGod)
				return;
			if (!DataManager.instance.IsPassGuide())
				return;
			m_life -= life;
			GameMain.HandlerGameEvent (GameEvent.ReduceLife);
			// Any life left at or below zero is death, so a hit larger than the remaining life kills.
			if (m_life <= 0)
			{
				RunnerController.instance.Dead();
			}
			else
			{
				RunnerController.instance.Hurt();
			}
		}
		/// <summary>
		/// Restores the life read from the player-level row when the Gamer was built; the relive
		/// handler uses this.
		/// </summary>
		public void ResetLife()
		{
			m_life = init_life;
		}
		public int GetLife()
		{
			return m_life;
		}
		public ModifyState GetState(ModifyStateType type)
		{
			ModifyState ms = null;
			modify_states.TryGetValue (type, out ms);
			return ms;
		}
	};
		

	/// <summary>
	/// Stays null until the first Run status, so RunningGamer is null before any run starts.
	/// </summary>
	private Gamer gamer;
	public Gamer RunningGamer{ 
		get{ 
			return gamer;
		}
	}
	/// <summary>
	/// Kept only in memory; it is not part of the saved Custom.
	/// </summary>
	public int SelectStage
	{
		get;
		set;
	}
	/// <summary>
	/// Reads and writes the Custom object, so the selection is saved by SaveCustoms.
	/// </summary>
	public int SelectPlayer
	{
		get{ return custom.selectPlayer; }
		set{ custom.selectPlayer = value; }
	}
	public int SelectPet
	{
		get{ return custom.selectPet; }
		set{ custom.selectPet = value; }
	}
	/// <summary>
	/// These three gift lists are granted only on the first game, through OnFirstGame.
	/// </summary>
	public List<Player> giftPlayers = new List<Player>();
	public List<int> giftPets = new List<int>();
	public List<Item> giftItems = new List<Item>();
	private Dictionary<int,Player> playerDic = new Dictionary<int, Player> ();
	private Dictionary<int,Pet> petDic = new Dictionary<int, Pet> ();
	private Dictionary<ItemID,Item> itemDic = new Dictionary<ItemID, Item> ();
	private Dictionary<int,Stage> stageDic = new Dictionary<int, Stage> ();
	private Dictionary<int,Quest> questDic = new Dictionary<int, Quest> ();
	/// <summary>
	/// A missing money type reads as 0 in GetMoney and HasEnoughMoney.
	/// </summary>
	private Dictionary<MoneyTypes,int> moneyDic = new Dictionary<MoneyTypes, int> ();
	private Dictionary<AchievementType,int> achievementDic = new Dictionary<AchievementType, int> ();
	private Record record = new Record();
	private Custom custom = new Custom();
	#region Data Config
	public RunnerData runnerData;	
	public PlayerData playerData;	
	public PlayerLevelData playerLevelData;		
	public PetData petData;
	public PetLevelData petLevelData;				
	public ModifyStateData modifyStateData;	
	public BaseStateData baseStateData;			
	public EffectData effectData;	
	public ItemData itemData;	
	public PlatformData platformData;
	public StageData stageData;
	public StagePlatformData stagePlatformData;	
	public EndlessPlatformData endlessPlatformData;
	public RechargeData rechargeData;	
	public AchievementData achievementData;		
	public GoodsData goodsData;	
	public SoundData soundData;			
	public SkyBoxData skyBoxData ;
	public TextAsset localizationText;
	private Dictionary<string,string> mTextDic = new Dictionary<string, string> ();
	public GameObject platformColliderPrefab;
	#endregion Data Config
	/// <summary>
	/// Set in Start; Gamer and the static lookups use it.
	/// </summary>
	public static DataManager instance = null;

	/// <summary>
	/// A missing PlayCount key reads as 0, so the gifts are granted once and the count then rises
	/// on every Ready. AddPlayer and AddItem save at once, but AddPet only stores the pet in memory
	/// until SaveDB runs.
	/// </summary>
	private void OnFirstGame()
	{
		int playCount = PlayerPrefs.GetInt ("PlayCount");
		if (playCount == 0)
		{
			GiftPlayers();
			GiftPets();

			GiftItems();
		}
		playCount++;
		PlayerPrefs.SetInt ("PlayCount", playCount);
	}
	/// <summary>
	/// Each flag is stored as the int 1; a missing key reads as 0, which means false.
	/// </summary>
	public bool IsPassGuide()
	{
		return PlayerPrefs.GetInt("PassGuide")==1;
	}
	public void PassGuide()
	{
		PlayerPrefs.SetInt ("PassGuide", 1);
	}
	public bool IsBuyPackage()
	{
		return PlayerPrefs.GetInt ("BuyPackage") == 1;
	}
	public void SetBuyPackage()
	{
		PlayerPrefs.SetInt ("BuyPackage", 1);
	}
	/// <summary>
	/// Uses the PlayGame key, which is separate from the PlayCount key that OnFirstGame uses.
	/// </summary>
	public bool IsFirstGame()
	{
		return PlayerPrefs.GetInt("PlayGame") == 0;
	}
	public void SetPlayGame()
	{
		PlayerPrefs.SetInt ("PlayGame", 1);
	}
	private void GiftPlayers()
	{
		foreach (Player player in giftPlayers)
		{
			AddPlayer(player);
		}
	}
	private void GiftPets()
	{
		foreach(int pet in giftPets)
		{
			AddPet(pet);
		}
	}
	private void GiftItems()
	{
		foreach(Item item in giftItems)
		{
			AddItem(item);
		}
	}
	/// <summary>
	/// Initializes the tables in a fixed order. The first missing or failed table stops all later
	/// ones and the localization load, so mTextDic stays empty and GetLocalization returns keys
	/// unchanged.
	/// </summary>
	private void LoadDataConfig()
	{
		if(runnerData==null || !runnerData.Init())
			return;
		if(playerData==null || !playerData.Init())
			return;
		if(petData==null || !petData.Init())
			return;
		if(itemData==null || !itemData.Init())
			return;
		if(stageData==null || !stageData.Init())
			return;
		if(goodsData==null || !goodsData.Init())
			return;
		if(soundData==null || !soundData.Init())
			return;
		if(baseStateData==null || !baseStateData.Init())
			return;
		if(modifyStateData==null || !modifyStateData.Init())
			return;
		if(playerLevelData==null || !playerLevelData.Init())
			return;
		if(achievementData==null || !achievementData.Init())
			return;
		if(effectData==null || !effectData.Init())
			return;
		if(petLevelData==null || !petLevelData.Init())
			return;
		if(rechargeData==null || !rechargeData.Init())
			return;
		if(platformData==null || !platformData.Init())
			return;
		if(stagePlatformData==null || !stagePlatformData.Init())
			return;
		if(skyBoxData==null || !skyBoxData.Init())
			return;
		if(endlessPlatformData==null || !endlessPlatformData.Init())
			return;
		ByteReader reader = new ByteReader(localizationText);
		mTextDic = reader.ReadDictionary();
	}
	public Custom Custom {
		get { return custom;}
	}
	/// <summary>
	/// Players load before Customs because LoadCustoms falls back to the first owned player key.
	/// </summary>
	private void LoadDB()
	{
		LoadPlayers ();
		LoadItems ();
		LoadPets ();
		LoadStages ();
		LoadQuests ();
		LoadMoneys ();
		LoadRecords ();
		LoadCustoms ();
		LoadAchievements ();
	}

	/// <summary>
	/// Loads each saved list; when entries repeat, the first one kept wins.
	/// </summary>
	private void LoadPlayers()
	{
		string data = PlayerPrefs.GetString ("Players");
		var players = JsonMapper.ToObject<List<Player>> (data);
		if (players == null)
			return;
		foreach (Player player in players)
		{
			if(playerDic.ContainsKey(player.entry))
				continue;
			playerDic.Add(player.entry, player);
		}
	}

	/// <summary>
	/// AddPet also skips duplicates and doesn't save.
	/// </summary>
	private void LoadPets()
	{
		string data = PlayerPrefs.GetString ("Pets");
		var pets = JsonMapper.ToObject<List<Pet>> (data);
		if (pets == null)
			return;
		foreach (Pet pet in pets)
		{
			AddPet(pet);
		}
	}

	/// <summary>
	/// Uses AddItem, so repeated item ids have their counts summed, and each item fires ChangeItem
	/// and rewrites the Items key.
	/// </summary>
	private void LoadItems()
	{
		string data = PlayerPrefs.GetString ("Items");
		var items = JsonMapper.ToObject<List<Item>> ( data );
		if (items == null)
			return;
		foreach (Item item in items)
		{
			AddItem(item);
		}
	}

	private void LoadStages()
	{
		string data = PlayerPrefs.GetString ("Stages");
		var stages = JsonMapper.ToObject<List<Stage>> ( data );
		if (stages == null)
			return;
		foreach (Stage stage in stages)
		{
			if(stageDic.ContainsKey(stage.entry))
				continue;
			stageDic.Add(stage.entry, stage);
		}
	}

	private void LoadQuests()
	{
		string data = PlayerPrefs.GetString ("Quests");
		var quests = JsonMapper.ToObject<List<Quest>> ( data );
		if (quests == null)
			return;
		foreach (Quest quest in quests)
		{
			if(questDic.ContainsKey(quest.entry))
				continue;
			questDic.Add(quest.entry, quest);
		}
	}

	private void LoadMoneys()
	{
		string data = PlayerPrefs.GetString ("Moneys");
		// Saved as a list of {"Key","Value"} pairs; LitJson cannot set a KeyValuePair's read-only
		// members, so each pair is read as a dictionary.
		var moneys = JsonMapper.ToObject<List<Dictionary<string,int>>> ( data );
		if (moneys == null)
			return;
		foreach (var money in moneys)
		{
			MoneyTypes key = (MoneyTypes)money["Key"];
			if(moneyDic.ContainsKey(key))
				continue;
			moneyDic.Add(key, money["Value"]);
		}
	}
	/// <summary>
	/// Only distance and score are copied into the existing record.
	/// </summary>
	private void LoadRecords()
	{
		string data = PlayerPrefs.GetString ("Records");
		var recs = JsonMapper.ToObject<Record> (data);
		if (recs == null)
			return;
		record.distance = recs.distance;
		record.score = recs.score;
	}
	private void LoadCustoms()
	{
		string data = PlayerPrefs.GetString ("Customs");
		var cs = JsonMapper.ToObject<Custom> (data);
		if (cs == null)
			return;
		if (cs.selectPlayer == 0) {
			// A saved choice of 0 means nothing is chosen yet, so the first owned player is used.
			// With no player owned yet it stays 0; the saved pet is ignored in this branch.
			custom.selectPlayer = playerDic.Keys.FirstOrDefault();
		} else {
			custom.selectPlayer = cs.selectPlayer;
			custom.selectPet = cs.selectPet;
		}
	}
	private void LoadAchievements()
	{
		string data = PlayerPrefs.GetString ("Achievements");
		var achis = JsonMapper.ToObject<List<Dictionary<string,int>>> (data);
		if (achis != null)
		{
			foreach (Dictionary<string,int> achi in achis)
			{
				AchievementType key = (AchievementType)achi["Key"];
				if (achievementDic.ContainsKey (key))
					continue;
				achievementDic.Add (key, achi["Value"]);
			}
		}
	}

	/// <summary>
	/// A null key gives an empty string, and a key with no translation is returned as is, so
	/// untranslated text shows its key.
	/// </summary>
	public string GetLocalization(string key)
	{
		string result = string.Empty;
		if (key == null)
			return string.Empty;
		if (mTextDic.TryGetValue(key, out result))
		{
			return result;
		}
		return key;
	}
	public string GetModifyDesc(int entry)
	{
		return GetLocalization ("Modify_"+entry);
	}
	/// <summary>
	/// Concatenating the enum uses its name, giving keys such as "Recharge_" followed by that name.
	/// </summary>
	public string GetRechargePrompt(RechargeID id)
	{
		return GetLocalization ("Recharge_"+id);
	}
	/// <summary>
	/// Fills the localized format's placeholder with the entry's RMB value; an unknown id gives an
	/// empty string.
	/// </summary>
	public string GetEqualRecharge(RechargeID id)
	{
		var entry = rechargeData.GetData ((int)id);
		if (entry == null)
			return string.Empty;
		string desc = string.Format (GetLocalization("EqualRecharge"), entry.RMB);
		return desc;
	}
	public string GetUseNeedLevel(int level)
	{
		return string.Format (GetLocalization("Use_Pet_Need_Level"), level);
	}
	/// <summary>
	/// The stage entry names the localization key, and star_arg fills its placeholder.
	/// </summary>
	public string GetObjectiveDesc(int stage, int star_arg)
	{
		var entry = stageData.GetData (stage);
		if (entry == null)
			return string.Empty;
		string desc_format = DataManager.instance.GetLocalization(entry.objectiveDesc);
		return string.Format (desc_format, star_arg);
	}
	public int GetPlayerLevel(int player)
	{
		Player ownedPlayer = null;
		if (!playerDic.TryGetValue (player, out ownedPlayer))
			return 0;
		return ownedPlayer.level;
	}
	public int GetPetLevel(int pet)
	{
		Pet ownedPet = null;
		if (!petDic.TryGetValue (pet, out ownedPet))
			return 0;
		return ownedPet.level;
	}
	public int GetItemCount(ItemID id)
	{
		Item item = null;
		if (!itemDic.TryGetValue (id, out item))
			return 0;
		return item.count;
	}
	/// <summary>
	/// A type with no entry counts as 0, so only a cost of 0 or less passes.
	/// </summary>
	public bool HasEnoughMoney(MoneyTypes moneyType, int moneyValue)
	{
		int item = 0;
		moneyDic.TryGetValue (moneyType, out item);
		return item >= moneyValue;
	}
	public int GetMoney(MoneyTypes moneyType)
	{
		int item = 0;
		moneyDic.TryGetValue (moneyType, out item); 
		return item;
	}
	public Stage GetStage(int stage)
	{
		Stage savedStage = null;
		stageDic.TryGetValue (stage, out savedStage);
		return savedStage;
	}
	public int GetPassStageStar(int stage)
	{
		Stage savedStage = null;
		if (!stageDic.TryGetValue(stage, out savedStage))
		{
			return 0;
		}
		return savedStage.objectiveRecStar;
	}
	/// <summary>
	/// A stage counts as passed once its best result has at least one star.
	/// </summary>
	public bool IsPassStage(int stage)
	{
		Stage savedStage = null;
		if (!stageDic.TryGetValue(stage, out savedStage))
		{
			return false;
		}
		return savedStage.objectiveRecStar > 0;
	}
	/// <summary>
	/// Returns the highest stage key with a recorded star, or 0 if there is none. For example,
	/// stages 1 (2 stars), 2 (0 stars) and 3 (1 star) give 3.
	/// </summary>
	public int GetLastStage()
	{
		int lastStage = 0;
		foreach (var item in stageDic)
		{
			if(item.Value.objectiveRecStar <= 0)
				continue;
			if(lastStage > item.Key)
				continue;
			lastStage = item.Key;
		}
		return lastStage;
	}
	public Pet GetPet(int entry)
	{
		Pet pet = null;
		petDic.TryGetValue (entry, out pet);
		return pet;
	}
	public int GetAchievementValue(AchievementType type)
	{
		int value = 0;
		achievementDic.TryGetValue(type, out value);
		return value;
	}
	/// <summary>
	/// Rewrites all nine PlayerPrefs keys from the current dictionaries.
	/// </summary>
	public void SaveDB()
	{
		SavePlayers ();
		SaveItems ();
		SavePets ();
		SaveStages ();
		SaveQuests ();
		SaveMoneys ();
		SaveRecords ();
		SaveCustoms ();
		SaveAchievements();
	}
	private void SaveRecords()
	{
		string json = JsonMapper.ToJson (record);
		PlayerPrefs.SetString ("Records", json);
	}
	private void SaveCustoms()
	{
		string json = JsonMapper.ToJson (custom);
		PlayerPrefs.SetString ("Customs", json);
	}
	private void SavePlayers()
	{
		string json = JsonMapper.ToJson (playerDic.Values.ToList());
		PlayerPrefs.SetString ("Players", json);
	}
	private void SaveItems()
	{
		string json = JsonMapper.ToJson (itemDic.Values.ToList ());
		PlayerPrefs.SetString ("Items", json);
	}
	private void SavePets()
	{
		string json = JsonMapper.ToJson (petDic.Values.ToList ());
		PlayerPrefs.SetString ("Pets", json);
	}
	private void SaveStages()
	{
		string json = JsonMapper.ToJson (stageDic.Values.ToList ());
		PlayerPrefs.SetString ("Stages", json);
	}
	private void SaveQuests()
	{
		string json = JsonMapper.ToJson (questDic.Values.ToList ());
		PlayerPrefs.SetString ("Quests", json);
	}
	private void SaveMoneys()
	{
		// The key-value pairs are written in the shape LoadMoneys reads back; SaveAchievements
		// uses the same shape.
		string json = JsonMapper.ToJson (moneyDic.ToList ());
		PlayerPrefs.SetString ("Moneys", json);
	}
	private void SaveAchievements()
	{
		string json = JsonMapper.ToJson (achievementDic.ToList ());
		PlayerPrefs.SetString ("Achievements", json);
	}
	/// <summary>
	/// A duplicate is ignored with no event and no save.
	/// </summary>
	public void AddPlayer(Player player)
	{
		if(playerDic.ContainsKey(player.entry))
			return;
		playerDic.Add(player.entry, player);
		GameMain.HandlerGameEvent (GameEvent.AddPlayer);
		SavePlayers ();
	}
	/// <summary>
	/// For an id already stored, only the count grows and the passed item is not kept; otherwise
	/// the passed item becomes the stored entry.
	/// </summary>
	public void AddItem(Item item)
	{
		Item storedItem = null;
		if (itemDic.TryGetValue (item.ItemID, out storedItem))
		{
			storedItem.count += item.count;
		}
		else
		{
			itemDic.Add(item.ItemID, item);
		}
		GameMain.HandlerGameEvent (GameEvent.ChangeItem);
		SaveItems ();
	}
	/// <summary>
	/// Duplicate entries are ignored, and this overload neither fires an event nor saves.
	/// </summary>
	public void AddPet(Pet pet)
	{
		if (petDic.ContainsKey (pet.entry))
			return;
		petDic.Add (pet.entry, pet);
	}
	/// <summary>
	/// A new pet starts as an egg, with its other fields at their defaults.
	/// </summary>
	public void AddPet(int petEntry)
	{
		Pet pet = new Pet ();
		pet.entry = petEntry;
		pet.status = (int)PetStatuses.Egg;
		AddPet (pet);
	}
	/// <summary>
	/// curSpeed is the base plus the run's modifier; addSpeed grows by DefaultAddSpeed on each
	/// SetAddSpeed call until ResetAddSpeed.
	/// </summary>
	private float curSpeed;
	private float addSpeed;
	public void SetAddSpeed()
	{
		addSpeed += GlobalDefine.DefaultAddSpeed;
	}
	public void ResetAddSpeed()
	{
		addSpeed = 0.0f;
	}
	public float GetSpeed()
	{
		return curSpeed + addSpeed;
	}

	public void ModifySpeed(float speed)
	{
		// The base speed is 25; GetSpeed adds the finish-point bonus (addSpeed) on top once.
		curSpeed = GlobalDefine.DefaultRunSpeed + speed;
	}
	public void ResetSpeed()
	{
		curSpeed = GlobalDefine.DefaultRunSpeed;
	}

	/// <summary>
	/// An item that is missing or at zero count is ignored silently. Only Magnet, Invincible,
	/// Multiply and Sprint add a buff; other ids such as Feed and Hatch just lose one from their
	/// count.
	/// </summary>
	public void UseItem(ItemID id)
	{
		Item item = null;
		if (!itemDic.TryGetValue (id, out item))
		{
			
			return;
		}
		if (item.count == 0)
		{
			
			return;
		}
		if (id == ItemID.Magnet)
		{
			RunnerController.instance.buffList.AddBuff<MagnetBuff>();
		}
		else if (id == ItemID.Invincible)
		{
			RunnerController.instance.buffList.AddBuff<InvincibleBuff>();
		}
		else if (id == ItemID.Multiply)
		{
			RunnerController.instance.buffList.AddBuff<MultiplyBuff>();
		}
		else if (id == ItemID.Sprint)
		{
			RunnerController.instance.buffList.AddBuff<SprintBuff>();
		}

		item.count--;
		GameMain.HandlerGameEvent (GameEvent.ChangeItem);
		SaveItems ();
	}

	/// <summary>
	/// Sets the level to the given value instead of adding one. Unowned players and players already
	/// at PlayerMaxLevel are left unchanged.
	/// </summary>
	public void UpgradePlayer(int entry, int level)
	{
		Player player = null;
		if (!playerDic.TryGetValue (entry, out player))
			return;
		if (player.level == GlobalDefine.PlayerMaxLevel)
			return;
		player.level = level;
		GameMain.HandlerGameEvent (GameEvent.UpgradePlayer);
		SavePlayers ();
	}
	/// <summary>
	/// A money type with no entry is ignored; otherwise the full amount is subtracted.
	/// </summary>
	public void SubMoney(MoneyTypes moneyType, int money)
	{
		if (!moneyDic.ContainsKey (moneyType))
			return;
		moneyDic [moneyType] -= money;
		GameMain.HandlerGameEvent (GameEvent.ChangeMoney);
		SaveMoneys ();
	}
	/// <summary>
	/// An unknown type starts at the given amount.
	/// </summary>
	public void AddMoney(MoneyTypes moneyType, int money)
	{
		if (moneyDic.ContainsKey (moneyType))
		{
			moneyDic [moneyType] += money;
		}
		else
		{
			moneyDic [moneyType] = money;
		}
		GameMain.HandlerGameEvent (GameEvent.ChangeMoney);
		SaveMoneys ();
	}

	/// <summary>
	/// Adds to a running total. It neither fires an event nor saves; SaveDB writes the totals
	/// later.
	/// </summary>
	public void AddAchievement(AchievementType type, int arg)
	{
		int current = 0;
		if (!achievementDic.TryGetValue (type, out current))
		{
			achievementDic[type] = arg;
		}
		else
		{
			achievementDic[type] += arg;
		}
	}
	/// <summary>
	/// Grants an egg for each unowned pet whose required achievement is complete.
	/// </summary>
	public void CheckAchievements()
	{
		foreach (PetDataEntry pet in petData.GetAll ()) {
			var curPet = GetPet (pet.entry);
			if (curPet != null) {
				continue;
			}
			if (!AchievementData.IsCompleteAchievement (pet.needAchievement)) {
				continue;
			}
			AddPet (pet.entry);
		}
	}

	/// <summary>
	/// Needs an owned egg, its data entry and at least one Hatch item. Each call uses one Hatch and
	/// adds 1 to hatch. When hatch equals needHatchValue, the pet becomes an Animal at level 1;
	/// with needHatchValue 3, the third call hatches it.
	/// </summary>
	public void HatchPet(int entry)
	{
		Pet pet = GetPet (entry);
		PetDataEntry pde = petData.GetData (entry);
		if (pet == null || pde == null)
			return;
		if (pet.PetStatus != PetStatuses.Egg)
			return;
		if (GetItemCount (ItemID.Hatch) < 1)
			return;
		UseItem (ItemID.Hatch);
		pet.hatch++;
		if (pet.hatch == pde.needHatchValue)
		{
			pet.status = (int)PetStatuses.Animal;
			pet.level = 1;
			pet.feed =0;
			GameMain.HandlerGameEvent (GameEvent.PetStatusChange);
		}
		GameMain.HandlerGameEvent (GameEvent.HatchPet);
		SaveItems ();
		SavePets ();
	}

	/// <summary>
	/// Only an Animal below PetMaxLevel that has a Feed item is fed. Reaching needFeedValue raises
	/// the level and resets feed, so with needFeedValue 2, two feeds take level 1 to 2.
	/// </summary>
	public void FeedPet(int entry)
	{
		Pet pet = GetPet (entry);
		if (pet == null)
			return;
		if (pet.level == GlobalDefine.PetMaxLevel)
			return;
		if (pet.PetStatus != PetStatuses.Animal)
			return;
		if (GetItemCount (ItemID.Feed) < 1)
			return;
		UseItem (ItemID.Feed);
		PetLevelDataEntry le = PetLevelData.GetData (entry, pet.level); 
		if (le == null)
			return;
		pet.feed++;
		if (pet.feed == le.needFeedValue)
		{
			pet.level++;
			pet.feed = 0;
		}
		GameMain.HandlerGameEvent (GameEvent.FeedPet);
		SaveItems ();
		SavePets ();
	}

	/// <summary>
	/// Creates the stage record if needed and clears the current attempt's progress; nothing is
	/// saved here.
	/// </summary>
	public void ActiveStage(int stage)
	{
		Stage savedStage = GetStage (stage );
		if (savedStage == null)
		{
			savedStage = new Stage ();
			savedStage.entry = stage;
			stageDic.Add (stage, savedStage);
		}
		savedStage.objectiveCurArg = 0;
		savedStage.objectiveCurStar = 0;
	}

	/// <summary>
	/// Keeps the best star count and the best score; the stage must already have a record and a
	/// data entry.
	/// </summary>
	public void PassStage(int stage, int score)
	{
		Stage savedStage = GetStage (stage);
		StageDataEntry stageEntry = stageData.GetData (stage);
		if (savedStage == null || stageEntry == null)
			return;
		if (savedStage.objectiveCurStar > savedStage.objectiveRecStar)
		{
			savedStage.objectiveRecStar = savedStage.objectiveCurStar;
		}
		if (score > savedStage.recScore)
		{
			savedStage.recScore = score;
		}
	}

	/// <summary>
	/// Clears the selection only when this pet is the one selected.
	/// </summary>
	public void CallbackPet(int entry)
	{
		if (SelectPet != entry)
			return;
		SelectPet = 0;
		GameMain.HandlerGameEvent (GameEvent.ActivePet);
	}

	/// <summary>
	/// Selects only an owned Animal whose level meets the data entry's needLevel.
	/// </summary>
	public void ActivePet(int entry)
	{
		Pet pet = GetPet (entry);
		if (pet == null)
			return;
		if (pet.PetStatus != PetStatuses.Animal)
			return;

		PetDataEntry pde = petData.GetData (entry);
		if (pde == null)
			return;
		if (pde.needLevel > pet.level)
			return;
		SelectPet = entry;
		GameMain.HandlerGameEvent (GameEvent.ActivePet);
	}

	/// <summary>
	/// Counts only in Stage mode, for the selected stage's record and its objective type.
	/// Thresholds are checked in ascending order, so with star args 100, 200 and 300, a total of
	/// 250 gives 2 stars. CheckObjective fires on every counted call, CheckStar only when the star
	/// count changes, and 3 stars sets the Success status.
	/// </summary>
	public void CheckObjective(ObjectiveType type, float addValue)
	{
		if (GameMain.GameMode != GameModes.Stage)
			return;
		Stage curStage = GetStage (SelectStage);
		if (curStage == null)
			return;
		StageDataEntry stageEntry = stageData.GetData (SelectStage);
		if (stageEntry == null)
			return;
		if (type != stageEntry.objectiveType)
			return;
		curStage.objectiveCurArg += addValue;
		int star = 0;
		if (curStage.objectiveCurArg >= stageEntry.star_1_arg)
			star = 1;
		if (curStage.objectiveCurArg >= stageEntry.star_2_arg)
			star = 2;
		if (curStage.objectiveCurArg >= stageEntry.star_3_arg)
			star = 3;
		int lastStar = curStage.objectiveCurStar;
		curStage.objectiveCurStar = star;
		if (lastStar != star)
		{
			GameMain.HandlerGameEvent (GameEvent.CheckStar);
		}
		GameMain.HandlerGameEvent (GameEvent.CheckObjective);
		if (curStage.objectiveCurStar == 3)
		{
			GameMain.SetStatus (GameStatuses.Success);
		}
	}

	/// <summary>
	/// The Gamer is built after the speed reset, from the current selection.
	/// </summary>
	public void OnGameRun()
	{		
		// The previous run's bonus is cleared first, so each run starts at the base speed.
		ResetAddSpeed ();
		ResetSpeed ();
		gamer = new Gamer (Custom);
	}

	/// <summary>
	/// Distance, gold and score carry over; only speed and life are restored.
	/// </summary>
	void OnGameRelive()
	{
		ResetSpeed ();
		gamer.ResetLife ();
	}

	/// <summary>
	/// Gifts and achievement pets come first. The previous Gamer's counters are then cleared; gold
	/// is not reset here, but each Run builds a new Gamer that starts at zero.
	/// </summary>
	void OnGameReady ()
	{
		OnFirstGame ();
		CheckAchievements ();
		if (gamer != null) {
			gamer.ResetScore();
			gamer.ResetDistance();
			gamer.ResetTreasureNum();
			gamer.ResetRewards();
		}
	}

	// Sets the run's score from its distance and gold with their bonuses; returns the gold with its bonus.
	public int UpdateScore()
	{
		int gold = RunningGamer.GetGold ();
		// The bonus is read as a float, so a fractional bonus such as 0.5 adds half the gold; only
		// the product is truncated.
		int add_gold = (int)(gold * (float)RunningGamer.GetState (ModifyStateType.AdditionGold));
		int distance = instance.RunningGamer.GetDistance ();
		int score = distance + (gold + add_gold) * 2;
		// Same pattern as the gold bonus: the score bonus is the base score times the
		// AdditionScore state, truncated. Example: distance 1200 and gold 50 with no gold bonus
		// give score 1200 + 100 = 1300; a state worth 1 doubles the total to 2600.
		int add_score = (int)(score * (float)instance.RunningGamer.GetState (ModifyStateType.AdditionScore));
		gamer.SetScore (score + add_score);
		gamer.SetAddScore (add_score);
		// Returns only the run's gold and its bonus; OnGameExit adds the reward gold separately.
		return gold + add_gold;
	}

	/// <summary>
	/// Order matters: rewards are rolled before the reward gold is read, and UpdateScore sets the
	/// score before PassStage reads it.
	/// </summary>
	void OnGameExit()
	{
		gamer.RandomRewards ();
		AddAchievement( AchievementType.RunDistance, gamer.GetDistance ());
		AddAchievement( AchievementType.CollectTreasure, gamer.GetTreasureNum ());
		int gold = UpdateScore ();
		// The gold picked up during the run is credited together with its bonus and the rewards.
		instance.AddMoney (MoneyTypes.Gold, gold + gamer.GetRewardGold ());
		Item reward = gamer.GetRewardItem ();
		if (reward.count > 0)
			instance.AddItem (new Item { entry = reward.entry, count = reward.count });
		if (GameMain.GameMode == GameModes.Stage)
		{
			instance.PassStage (SelectStage, gamer.GetScore ());
		}
		SaveDB ();
	}

	/// <summary>
	/// instance is set first because loading and the Gamer depend on it. SaveDB runs right after
	/// loading to write every key back in the current format. IsLoadComplete becomes true only
	/// after loading and handler registration.
	/// </summary>
	void Start()
	{
		instance = this;
		LoadDataConfig ();
		LoadDB ();
		SaveDB ();
		GameMain.RegisterStatusHandler (GameStatuses.Run, OnGameRun, -1000);
		GameMain.RegisterStatusHandler (GameStatuses.Relive, OnGameRelive, -1000);
		GameMain.RegisterStatusHandler (GameStatuses.Exit, OnGameExit, -1000);
		GameMain.RegisterStatusHandler (GameStatuses.Ready, OnGameReady, -1000);
		IsLoadComplete = true;
	}
}
