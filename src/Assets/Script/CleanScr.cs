/*
 * Clears the heap display by re-enabling the delete-minimum button and destroying every root under
 * AllNodes.
 */
using UnityEngine;
using UnityEngine.UI;
public class CleanScr : MonoBehaviour
{
    public GameObject AllNodes;
    public GameObject DeleteMinBut;
    public void DeleteAllNodes()
    {
        DeleteMinBut.GetComponent<Button>().enabled = true;
        for (int i = AllNodes.transform.childCount - 1; i >= 0; i--) {
            Destroy(AllNodes.transform.GetChild(i).gameObject);
        }
    }
}
