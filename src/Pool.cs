/*
 * Keeps a fixed number of copies of one prefab so they can be reused instead of created and
 * destroyed. Awake makes all the copies up front, and GetPart hands out the oldest free one and
 * returns null once none are left; the pool never grows. Every frame, Update takes back each
 * handed-out part whose CanRemove returns true, and Init takes back all of them at once. A part
 * that is taken back is deactivated and parented under the pool again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
    public IPoolable poolPart;
    public int size;

    private List<IPoolable> available;
    public List<IPoolable> used;

    private void Awake()
    {
        available = new List<IPoolable>();
        used = new List<IPoolable>();
        for(int i=0; i<size;i++)
        {
            IPoolable ip = Instantiate(poolPart, transform);
            // Activating the copy once lets Unity run its activation callbacks even if the prefab
            // is stored inactive, and the copy then waits inactive.
            ip.gameObject.SetActive(true);
            ip.gameObject.SetActive(false);
            available.Add(ip);
        }
    }
    public void Init()
    {
        foreach (IPoolable ip in used)
        {
            ip.gameObject.SetActive(false);
            // The user may have moved the part under another parent, so it is put back under the
            // pool here.
            ip.transform.SetParent(transform);
            available.Add(ip);
        }
        used = new List<IPoolable>();
    }
    public IPoolable GetPart()
    {
        if (available.Count == 0) return null;
        // Parts go out in the order they were returned. RemoveAt(0) shifts the rest of the list.
        IPoolable part = available[0];
        available.RemoveAt(0);
        part.gameObject.SetActive(true);
        used.Add(part);
        return part;
    }
    // Update is called once per frame
    void Update()
    {
        // A new list is built because removing items from `used` inside the foreach would throw.
        List<IPoolable> newUsed = new List<IPoolable>();
        foreach (IPoolable ip in used)
        {
            if (ip.CanRemove())
            {
                ip.gameObject.SetActive(false);
                ip.transform.SetParent(transform);
                available.Add(ip);
            }
            else newUsed.Add(ip);
        }
        used = newUsed;
    }
}
