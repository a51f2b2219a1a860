/*
 * Draws a two-point line from the parent node to this node every frame, reading positions fresh
 * because nodes are re-parented during linking and deletion. For a root, whose parent is AllNodes,
 * both ends sit on its own position, so no line shows.
 */
using UnityEngine;


public class LineScr : MonoBehaviour
{
    public GameObject AllNodes;
    private Transform point1;
    private Transform point2;
    // Start is called before the first frame update
    void Start()
    {
        AllNodes = GameObject.FindGameObjectWithTag("AllNodes");
        GetComponentInChildren<LineRenderer>().positionCount = 2;
            
    }
    
    // Update is called once per frame
    void Update()
    {
        point1 = transform.parent.transform;
        point2 = transform;
        if (point1.gameObject != AllNodes)
        {
            GetComponentInChildren<LineRenderer>().SetPosition(0, point1.position);
            GetComponentInChildren<LineRenderer>().SetPosition(1, point2.position);
        }
        else 
        {
            GetComponentInChildren<LineRenderer>().SetPosition(0, point2.position);
            GetComponentInChildren<LineRenderer>().SetPosition(1, point2.position);
        }
    }
}
