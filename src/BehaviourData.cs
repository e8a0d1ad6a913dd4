/*
 * BehaviourData is the empty serializable base for behaviour settings. BehaviourDataContainer
 * keeps a list of new T items: out-of-range inserts append instead, and out-of-range or empty
 * removals do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BehaviourData
{
}

[Serializable]
public class BehaviourDataContainer<T> where T : new()
{
    private List<T> dataList = new List<T>();

    public void AddNewData()
    {
        dataList.Add(new T());
    }

    public void RemoveLastData()
    {
        if(dataList.Count > 0)
            dataList.RemoveAt(dataList.Count-1);
    }

    public void AddNewAtIndex(int index)
    {
        // A negative index or one equal to Count appends; e.g. with 3 items, index 3 or -1 adds at
        // the end.
        if (index >= 0 && index < dataList.Count)
            dataList.Insert(index, new T());
        else
            AddNewData();
    }

    public void RemoveFromIndex(int index)
    {
        if (index >= 0 && index < dataList.Count)
            dataList.RemoveAt(index);
    }
}
