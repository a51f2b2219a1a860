/*
 * Handles the add button: it reads the typed text and rejects anything but a non-negative integer
 * that fits in an int. Valid input is sent to the console through fileStream, a new root is
 * created from the node prefab, and all roots are animated into an evenly spaced row. The new root
 * is inserted directly before the current minimum, and ChangeMinElem's pointer moves to it only
 * when its value is strictly smaller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class addNode : MonoBehaviour
{
    /// <summary>
    /// Scaled by 1.35 in Start to 54 units; DeleteMin copies this value.
    /// </summary>
    public float StepRight = 40.0f;
    public GameObject InputField;
    public GameObject node;
    public GameObject FileStream;
    public GameObject TextError;
    public GameObject AllNodes;
    public GameObject MinNumTxt;
    // Start is called before the first frame update
    void Start()
    {
        StepRight *= 1.35f;
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Empty text and any non-digit character, including a sign, fail; TryParse then rejects values
    /// above int.MaxValue, such as 2147483648.
    /// </summary>
    bool IsCorrectNum(string num)
    {
        if (num.Length == 0)
        {
            return false;
        }
        foreach (char c in num)
        {
            if (!Char.IsDigit(c))
            {
                return false;
            }
        }
        int value;
        if (!int.TryParse(num, out value))
        {
            return false;
        }
        return true;
    }
    public void ButtonDownAdd()
    {
        // The typed text is read from the input field's child at index 1.
        string num = InputField.transform.GetChild(1).GetComponent<Text>().text;
        if(IsCorrectNum(num))
        {
            MinNumTxt.GetComponent<Text>().enabled = true;
            FileStream.GetComponent<fileStream>().SendNum(num);
            AddNode(num);
            RestartPositNode();
        }
        else 
        {
            TextError.GetComponent<Incorrectnum>().ShowIncorrectNum();
        }
        
    }
    void RestartPositNode()
    {
        for (int i = 0; i < AllNodes.transform.childCount; i++)
        {
            // Root i goes to x = StepRight × i, so with 54 the third root lands at 108.
            Vector2 p = new Vector2(StepRight * i, 0);
            StartCoroutine(StartInvoke(p, i));
           
        }
    }
    IEnumerator StartInvoke(Vector2 p, int i)
    {
        // The child index is looked up only when the delay ends, so the root moved is whichever
        // sits at index i at that moment.
        yield return new WaitForSeconds(0.05f);
        AllNodes.transform.GetChild(i).GetComponent<AnimLerp>().ChangePoint(p);
    }
    void AddNode(string num) 
    {
        GameObject newNode;
        if (AllNodes.transform.childCount == 0)
        {
            newNode = Instantiate(node, AllNodes.transform);
            newNode.GetComponentInChildren<Text>().text = num;
            MinNumTxt.GetComponent<ChangeMinElem>().minElem = newNode;
        }
        else
        {
            GameObject minNode = MinNumTxt.GetComponent<ChangeMinElem>().minElem;
            // The parent is set afterwards so the node can be placed at the minimum's sibling
            // index, pushing the minimum one place right; its position is zeroed in AllNodes space
            // before the row animation moves it.
            newNode = Instantiate(node);
            newNode.GetComponentInChildren<Text>().text = num;
            if (IsLess(newNode, minNode))
            {
                int siblingPosit = minNode.transform.GetSiblingIndex();
                newNode.transform.SetParent(AllNodes.transform);
                newNode.transform.SetSiblingIndex(siblingPosit);
                newNode.transform.localPosition = new Vector2(0.0f, 0);
                MinNumTxt.GetComponent<ChangeMinElem>().minElem = newNode;
            }
            else
            {
                int siblingPosit = minNode.transform.GetSiblingIndex();
                newNode.transform.SetParent(AllNodes.transform);
                newNode.transform.SetSiblingIndex(siblingPosit);
                newNode.transform.localPosition = new Vector2(0.0f, 0);
            }
            
        }
        
    }
    /// <summary>
    /// Values come from each node's Text on child 0; equal values return false, so a tie leaves the
    /// old minimum in place.
    /// </summary>
    bool IsLess(GameObject node1, GameObject node2)
    {
        int node1Elem = Convert.ToInt32(node1.transform.GetChild(0).GetComponent<Text>().text);
        int node2Elem = Convert.ToInt32(node2.transform.GetChild(0).GetComponent<Text>().text);
        if (node1Elem < node2Elem)
        {
            return true;
        }
        return false;
    }
}
