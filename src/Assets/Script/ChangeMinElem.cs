/*
 * Tracks the heap's minimum root with a text label that floats 50 units above minElem while
 * AllNodes has children and is hidden otherwise. The IsMinNums overloads parse a number and record
 * it as the new minimum only when it is strictly below minNum.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ChangeMinElem : MonoBehaviour
{
    public GameObject minElem;
    public GameObject AllNodes;
    /// <summary>
    /// Starts at 10000, so until something else assigns minNum, IsMinNums rejects values of 10000
    /// or more.
    /// </summary>
    public int minNum = 10000;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(AllNodes.transform.childCount > 0 && minElem != null)
        {
            GetComponent<Text>().enabled = true;
            transform.position = new Vector2(minElem.transform.position.x, minElem.transform.position.y + 50f);
        }
        else
        {
            GetComponent<Text>().enabled = false;
        }
    }
    public bool IsMinNums(string snum, GameObject MinElem)
    {
        // Convert.ToInt32 throws FormatException for text that is not a number.
        int num = Convert.ToInt32(snum);
        if (num < minNum)
        {
            minNum = num;
            minElem = MinElem;
            return true;
        }
        return false;
    }
    public bool IsMinNums(string snum)
    {
        int num = Convert.ToInt32(snum);
        if (num < minNum)
        {
            minNum = num;
            return true;
        }
        return false;
    }
}
