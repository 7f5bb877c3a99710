/*
 * Base classes for lookup tables that keep rows in a serialized entries array and index them by
 * key. Init fills the dictionary, skipping duplicate keys with an error and calling each kept
 * entry's Init before storing it, then fires OnLoadFinish. GetData, GetAll and HasData read that
 * dictionary, so Init must run first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ClientDataBase : MonoBehaviour
{
    public virtual string GetEntryName() { return "entry"; }
    public virtual Type GetEntryType() { return null; }
    public virtual void OnLoadFinish() { }
}

public class ClientData<K, T>: ClientDataBase
{
    public T[] entries;
    Dictionary<K, T> dataMap;

    public override Type GetEntryType()
    {
        return typeof(T);
    }

    public bool Init()
    {
        return Init(this);
    }

    /// <summary>
    /// Reads rows from the given table, which may be another instance, into this instance's
    /// dictionary; a null table logs an error and pauses the editor.
    /// </summary>
    public bool Init(ClientData<K, T> data)
    {
        if(data == null)
        {
            Debug.LogError("ERROR: Data " + typeof(T) + " MUST be assigned.");
            Debug.Break();
            return false;
        }
        if(data.entries == null)
            return true;

        if(dataMap == null)
            dataMap = new Dictionary<K, T>();
        dataMap.Clear();

        int iLine = 0;
        foreach(var entry in data.entries)
        {
            iLine++;
            var key = ((IClientDataEntry<K>)entry).GetEntry();
            if(dataMap.ContainsKey(key))
            {
                Debug.LogError("Duplicated key " + key + " (at " + data.GetType() + ":" + iLine + ")");
                continue;
            }
            ((IClientDataEntry<K>)entry).Init();
            dataMap.Add(key, entry);
        }

        OnLoadFinish();

        return true;
    }

    public T GetData(K entry)
    {
        // A missing key leaves the default, null for class entries.
        T data = default(T);
        if(!dataMap.TryGetValue(entry, out data))
        {
        }
        return data;
    }

    public T[] GetAll()
    {
        return dataMap.Values.ToArray();
    }

    public bool HasData(K entry)
    {
        return dataMap.ContainsKey(entry);
    }
}
