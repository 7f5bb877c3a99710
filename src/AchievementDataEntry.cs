using UnityEngine;
using System;

/// <summary>
/// 成就
/// </summary>
[Serializable]
public class AchievementDataEntry :IClientDataEntry<int>
{
    /// <summary>
    /// 成就表id
    /// </summary>
    public int entry = 0;
    /// <summary>
    /// 成就类型
    /// </summary>
    public AchievementType achievementType;
    /// <summary>
    /// 达成系数
    /// </summary>
    public int arg = 0;
	/// <summary>
	/// 文字描述
	/// </summary>
	public string desc;

    /// <summary>
    /// Returns the table id as this record's int key. Init does nothing.
    /// </summary>
    public int GetEntry()
    {
        return entry;
    }
    public void Init() { }
};
