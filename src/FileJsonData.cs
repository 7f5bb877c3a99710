/*
 * Plain records of saved game state. The player, item, egg and pet classes are marked
 * serializable; the quest, stage, run record and selection classes are not. Constructors set zero
 * defaults, except the Fight pet status and the default player selection, so a fresh record reads
 * as empty.
 */
using UnityEngine;

[System.Serializable]
public class Player
{
	public Player()
	{
		this.entry = 0;
		this.level = 0;
	}

	public int entry;
	public int level;
}

[System.Serializable]
public class Item
{
	public Item()
	{
		this.entry = 0;
		this.count = 0;
	}

    /// <summary>
    /// entry doubles as the item id, read through this cast.
    /// </summary>
    public ItemID ItemID { get { return (ItemID)entry; } }

	public int entry;
	public int count;
}

[System.Serializable]
public class Egg
{
    public Egg()
    {
        this.entry = 0;
        this.fetch = 0;
    }

    public int entry;
    public int fetch;
}

[System.Serializable]
public class Pet
{
	public Pet()
	{
		this.entry = 0;
		this.feed = 0;
		this.level = 0;
		this.hatch = 0;
		this.status = (int) PetStatuses.Fight;
	}

	public PetStatuses PetStatus { get { return (PetStatuses)this.status; } }

	public int entry;
	public int status;
	public int hatch;
	public int feed;
	public int level;
}

public class Quest
{
    public Quest()
    {
        this.entry = 0;
        this.curNum = 0;
        this.maxNum = 0;
    }

    public int entry;
    public int curNum;
    public int maxNum;
}

public class Stage
{
	public Stage()
	{
		this.entry = 0;
		this.recScore = 0;
		this.objectiveCurArg = 0;
        this.objectiveCurStar = 0;
		this.objectiveRecStar = 0;
	}

    /// <summary>
    /// A stage counts as passed once its recorded star count is above zero; the current star count
    /// is not consulted.
    /// </summary>
    public bool passFlag
	{
        get { return this.objectiveRecStar > 0; }
	}

	public int entry;
	public int recScore;
	public double objectiveCurArg;
    public int objectiveCurStar;
	public int objectiveRecStar;
}

public class Record
{
    public Record()
    {
        this.distance = 0;
        this.score = 0;
    }

	public int distance;
	public int score;
}

public class Custom
{
	public Custom()
	{
		this.selectPlayer = GlobalDefine.DefaultPlayer;
        this.selectPet = 0;
	}

	public int selectPlayer;
    public int selectPet;
}
