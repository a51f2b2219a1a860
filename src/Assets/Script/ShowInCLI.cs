/*
 * Button handler that has fileStream write CONSOLESHOW for the console process.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShowInCLI : MonoBehaviour
{
    public GameObject FileStream;
    public void PrShowInCLI() 
    {
        FileStream.GetComponent<fileStream>().SendShowInCLI();
    }
    

}
