/*
 * Tracks one buff component per exact type on this GameObject. Each buff is created on first use
 * and restarted through Play on every later add. Ending a buff only zeroes its countdown, so the
 * component stays attached and listed for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
public class BuffList:MonoBehaviour
{
    List<BaseBuff> buffList = new List<BaseBuff>();

    public T GetBuff<T>() where T:BaseBuff
    {
        for(int i=0;i<buffList.Count;++i)
        {
            var buff = buffList[i];            
            // Exact type match, so a subclass of T is not returned when T is asked for.
            if(buff.GetType() == typeof( T))
            {
                return buff as T;
            }
        }
        return null;
    }

    public void AddBuff<T>(float duration) where T:BaseBuff
    {
        var buff = GetBuff<T>();
        if( buff == null)
        {
            buff = gameObject.AddComponent<T>();
            buffList.Add(buff);
        }
        // Set before Play, but every shown buff except SprintExBuff overwrites it in OnBegin, so
        // only SprintExBuff runs for this value.
        buff.duration = duration;
        buff.Play();
    }

    public void AddBuff<T>() where T : BaseBuff
    {
        var buff = GetBuff<T>();
        if (buff == null)
        {
            buff = gameObject.AddComponent<T>();
            buffList.Add(buff);
        }
        buff.Play();
    }

    public  bool IsAffect<T>() where  T:BaseBuff
    {
        var buff = GetBuff<T>();
        if(buff == null)
        {
            return false;
        }
        return buff.duration > 0;
    }

    public  void DelBuff<T>() where  T:BaseBuff
    {
        var buff = GetBuff<T>();
        if(buff == null)
        {
            return;
        }
        // Zero makes the running countdown exit on its next frame, hide the effect and call OnEnd.
        buff.duration = 0;
    }

    public void ClearBuffs()
    {
        DelBuff<InvincibleExBuff>();
        DelBuff<MagnetBuff>();
        DelBuff<InvincibleBuff>();
        DelBuff<MultiplyBuff>();
        DelBuff<SlowBuff>();
        DelBuff<SprintBuff>();
        DelBuff<SprintExBuff>();
        
    }
};
