/*
 * Runs delete-minimum on a heap drawn as GameObjects under AllNodes, where each node's first two
 * children are fixed parts and its subtree children start at index 2. deleteMin notifies the
 * console through fileStream, removes the node ChangeMinElem points to and lifts that node's
 * subtrees to root level. Delayed Invoke calls then merge roots of equal degree in Consolidate,
 * re-lay the root row in LerpRootNodes and rescan for the minimum in RestartMin. The button is
 * disabled while this runs and re-enabled at the end of LerpRootNodes, or at once when there are
 * no roots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DeleteMin : MonoBehaviour
{
    /// <summary>
    /// Horizontal spacing, overwritten before each use: copied from addNode, then 1.356995 for
    /// child offsets inside a node's local space and 87.75 for the root row.
    /// </summary>
    private float StepRight = 100.0f;
    private float MaxSpeed = 3f;
    private float SpeedAnim = 3;
    public GameObject MinNumTxt;
    public GameObject AddButton;
    public GameObject AllNodes;
    public GameObject Slider;
    public GameObject FileStream;
    // Start is called before the first frame update
    void Start()
    {
       StepRight = AddButton.GetComponent<addNode>().StepRight;
    }

    // Update is called once per frame
    void Update()
    {
        // Animation duration in seconds follows the slider every frame; a slider value of 0 makes
        // each lerp snap straight to its target.
        SpeedAnim = MaxSpeed * Slider.GetComponent<Slider>().value;
    }

    void deleteMin() {
        // The console is told only when there is a root to delete.
        if(AllNodes.transform.childCount>0)
        {
            FileStream.GetComponent<fileStream>().SendDeleteMin();
        }
        GetComponent<Button>().enabled = false;
        StepRight = AddButton.GetComponent<addNode>().StepRight;
        GameObject minNode = MinNumTxt.GetComponent<ChangeMinElem>().minElem;
        if (AllNodes.transform.childCount == 0) 
        {
            GetComponent<Button>().enabled = true;
            return;
        }
        // A node with just its two fixed children has no subtrees; with one root left it is simply
        // destroyed, otherwise the remaining roots still need consolidating.
        if (minNode.transform.childCount == 2) {
            if (AllNodes.transform.childCount == 0)
            {
                GetComponent<Button>().enabled = true;
            }
            else if (AllNodes.transform.childCount == 1)
            {
                Destroy(minNode);
            }
            else 
            {
                Destroy(minNode);
                // Destroy takes effect at the end of the frame, so consolidation waits 0.1 s to
                // see the root list without the removed node.
                Invoke("Consolidate", 0.1f);
            }
        }
        else 
        {
            int siblingPosit = minNode.transform.GetSiblingIndex();
            int i = 0;
            while(minNode.transform.childCount != 2)
            {
                // Each move takes the child now at index 2, because the previous move shifted the
                // next one down; SetParent appends it to the end of the root row. The loop stops
                // once only the two fixed children remain.
                minNode.transform.GetChild(2).SetParent(AllNodes.transform);
                minNode.transform.SetSiblingIndex(siblingPosit + i);
                i++;
            }
            Destroy(minNode);
            Invoke("Consolidate", 0.1f);
        }
        // RestartMin runs once shortly after the removal and again at 0.1 s, the same delay as
        // Consolidate and the re-layout.
        Invoke("RestartPositNode", 0.1f);
        Invoke("RestartMin", 0.01f);
        Invoke("RestartMin", 0.1f);

    }
    /// <summary>
    /// Scans the roots for the smallest value read from each root's first Text; on a tie the root
    /// with the higher degree wins. With no roots it stores null and int.MaxValue in ChangeMinElem.
    /// </summary>
    void RestartMin()
    {
        GameObject minNode=null;
        int minElem = int.MaxValue;
        for (int i = 0; i < AllNodes.transform.childCount; i++) 
        {
            if (Convert.ToInt32(AllNodes.transform.GetChild(i).GetComponentInChildren<Text>().text) < minElem)
            {
                minNode = AllNodes.transform.GetChild(i).gameObject;
                minElem = Convert.ToInt32(AllNodes.transform.GetChild(i).GetComponentInChildren<Text>().text);
            }
            else if (Convert.ToInt32(AllNodes.transform.GetChild(i).GetComponentInChildren<Text>().text) == minElem)
            {
                if (GetDegree(minNode) < GetDegree(AllNodes.transform.GetChild(i).gameObject))
                {
                    minNode = AllNodes.transform.GetChild(i).gameObject;
                }
            }
        }
        MinNumTxt.GetComponent<ChangeMinElem>().minElem = minNode;
        MinNumTxt.GetComponent<ChangeMinElem>().minNum = minElem;
    }

    void Consolidate()
    {
        // Slots are indexed by degree, so degrees 0 to 7 fit; each slot holds the one root seen so
        // far with that degree.
        GameObject[] collection = new GameObject[8];
        // Each pass takes whichever root is now first and repeats until no two roots share a
        // degree.
        while (!AllNodesIsVarious()) 
        {
            GameObject currentNode = AllNodes.transform.GetChild(0).gameObject;
            int degree = GetDegree(currentNode);
            if (collection[degree] == null)
            {
                // A new degree is filed, and the root moves to the position held by the next
                // stored root of higher degree, or to the end of the row if there is none, so a
                // different root comes first on the next pass.
                collection[degree] = currentNode;
                for (int j = degree + 1; j < collection.Length; j++)
                {
                    if (collection[j] != null)
                    {
                        currentNode.transform.SetSiblingIndex(collection[j].transform.GetSiblingIndex());
                        break;
                    }
                    if (j == collection.Length - 1)
                    {
                        currentNode.transform.SetAsLastSibling();
                    }
                }
            }
            else if (collection[degree] != currentNode)
            {
                // Equal-degree roots are linked: the one with the larger value, or the current
                // node on a tie, goes under the other at child index 2, which raises the winner's
                // degree by one as GetDegree measures it. The winner ends up first in the row, so
                // the next pass files or links it at its new degree.
                if (IsLess(currentNode, collection[degree]))
                {
                    collection[degree].transform.SetParent(currentNode.transform);
                    collection[degree].transform.SetSiblingIndex(2);
                    RestartPositInChild(currentNode);
                }
                else
                {
                    currentNode.transform.SetParent(collection[degree].transform);
                    currentNode.transform.SetSiblingIndex(2);
                    collection[degree].transform.SetSiblingIndex(0);
                    RestartPositInChild(collection[degree]);
                }
                // The slot is cleared because its root has either been absorbed or grown to the
                // next degree.
                collection[degree] = null;
            }

        }
    }
    /// <summary>
    /// Computes local offsets for a node's subtree children from the last one down to index 2, each
    /// StepRight below the parent: children of degree 0 or 1 step left by StepRight per child,
    /// larger ones by StepRight plus StepRight times (2^(d-1) - 1), where d is the degree of the
    /// following child. For example, with stepLeft at -s and a following child of degree 2, the new
    /// x is -s - s - s = -3s. Every coroutine started here moves the child at index 2.
    /// </summary>
    void RestartPositInChild(GameObject currentNode) 
    {
        StepRight = 1.356995f;
        int currentChild = 0;
        float stepLeft = 0;
        for (int i = currentNode.transform.childCount - 1; i > 1; i-- )
        {
            int childDeg = GetDegree(currentNode.transform.GetChild(i).gameObject);
            if (childDeg == 0 ||childDeg == 1)
            {
                Vector2 pos = new Vector2(-currentChild * StepRight, -StepRight);
                stepLeft = -currentChild * StepRight;
                StartCoroutine(LerpPosition(pos, SpeedAnim, currentNode.transform.GetChild(2).gameObject));
                
            }
            else 
            {
                childDeg = GetDegree(currentNode.transform.GetChild(i+1).gameObject);
                Vector2 pos = new Vector2(stepLeft - StepRight - StepRight * (Mathf.Pow(2, childDeg - 1) - 1), -StepRight);
                stepLeft = stepLeft - StepRight - StepRight * (Mathf.Pow(2, childDeg - 1) - 1);
                StartCoroutine(LerpPosition(pos, SpeedAnim, currentNode.transform.GetChild(2).gameObject));
                
            }
            currentChild++;
        }
    }
    /// <summary>
    /// Moves Node's local position linearly from where it is to targetPos over duration seconds,
    /// one step per frame, then places it exactly on the target.
    /// </summary>
    IEnumerator LerpPosition(Vector2 targetPos, float duration, GameObject Node)
    {
        float t = 0f;
        Vector2 StartPos = Node.transform.localPosition;
        while (t < duration)
        {

            Node.transform.localPosition = Vector2.Lerp(StartPos, targetPos, t / duration);
            t += Time.deltaTime;
            yield return null;
        }
        Node.transform.localPosition = targetPos;
    }
    /// <summary>
    /// Waits 0.05 s, then has the child at index 2 of currentNode animate itself to p through
    /// AnimLerp; StartInvokeRight does the same for currentNode itself.
    /// </summary>
    IEnumerator StartInvoke(Vector2 p, GameObject currentNode)
    {
        yield return new WaitForSeconds(0.05f);
        currentNode.transform.GetChild(2).GetComponent<AnimLerp>().ChangePoint(p);
    }

    IEnumerator StartInvokeRight(Vector2 p, GameObject currentNode)
    {
        yield return new WaitForSeconds(0.05f);
        currentNode.GetComponent<AnimLerp>().ChangePoint(p);
    }
    /// <summary>
    /// Reads each node's value from the Text on child 0; equal values return false.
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
    /// <summary>
    /// Compares the degree of every pair of roots and is true when none match, which includes zero
    /// or one root. The cost grows with the square of the root count, times the depth walked by
    /// GetDegree.
    /// </summary>
    bool AllNodesIsVarious()
    {
        for (int i = 0; i < AllNodes.transform.childCount; i++)
        {
            for (int j = 0; j < AllNodes.transform.childCount; j++)
            {
                if (i != j)
                {
                    if (GetDegree(AllNodes.transform.GetChild(i).gameObject) == GetDegree(AllNodes.transform.GetChild(j).gameObject))
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    void RestartPositNode()
    {
        
            StepRight = 87.75f;
            StartCoroutine(LerpRootNodes());
    }

    /// <summary>
    /// Lays roots out left to right, waiting SpeedAnim × 1.25 seconds before each one so the
    /// previous root's lerp, which lasts SpeedAnim, has finished and its final x can be read. Roots
    /// of degree below 2 sit StepRight after the previous one; a root of degree d of 2 or more sits
    /// StepRight × 2^(d-1) after it, or at StepRight × (2^(d-1) - 1) if first. For example, after a
    /// root at 87.75 a degree-3 root lands at 87.75 + 87.75 × 4 = 438.75.
    /// </summary>
    IEnumerator LerpRootNodes()
    {
        for (int i = 0; i < AllNodes.transform.childCount; i++)
        {
            yield return new WaitForSeconds(SpeedAnim * 1.25f);
            StepRight = 87.75f;
            if (GetDegree(AllNodes.transform.GetChild(i).gameObject) < 2)
            {
                if (i == 0)
                {
                    Vector2 p = new Vector2(0, 0);
                    StartCoroutine(LerpPosition(p, SpeedAnim, AllNodes.transform.GetChild(i).gameObject));
                }
                else
                {
                    Vector2 p = new Vector2(AllNodes.transform.GetChild(i - 1).transform.localPosition.x + StepRight, 0);
                    StartCoroutine(LerpPosition(p, SpeedAnim, AllNodes.transform.GetChild(i).gameObject));
                }
            }
            else
            {
                if (i == 0)
                {
                    int degree = GetDegree(AllNodes.transform.GetChild(i).gameObject);
                    Vector2 p = new Vector2(StepRight * (Mathf.Pow(2, degree - 1) - 1), 0);
                    StartCoroutine(LerpPosition(p, SpeedAnim, AllNodes.transform.GetChild(i).gameObject));
                }
                else
                {
                    int degree = GetDegree(AllNodes.transform.GetChild(i).gameObject);
                    Vector2 p = new Vector2(AllNodes.transform.GetChild(i - 1).transform.localPosition.x + StepRight * Mathf.Pow(2, degree - 1), 0);
                    StartCoroutine(LerpPosition(p, SpeedAnim, AllNodes.transform.GetChild(i).gameObject));
                }
            }
        }
        // The button comes back only after every root has been placed.
        GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// Counts how often the chain of children at index 2 can be followed before reaching a node
    /// with only its two fixed children. A node with children [text, part, B], where B has no
    /// subtree children, has degree 1. This matches the tree's degree because linking puts the
    /// highest-degree child at index 2.
    /// </summary>
    int GetDegree(GameObject go)
    {

        int deg = 0;
        while (go.transform.childCount != 0)
        {
            if (go.transform.childCount <= 2)
            {
                break;
            }
            go = go.transform.GetChild(2).transform.gameObject;
            deg++;
        }
        return deg;
    }

}
