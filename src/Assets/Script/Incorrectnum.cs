/*
 * Shows this object's error Text when called and hides it again two seconds later through a
 * delayed DisableText call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Incorrectnum : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ShowIncorrectNum()
    {
        Debug.Log("asdsadsalkdjsakdja");
        GetComponent<Text>().enabled = true;
        Invoke("DisableText", 2.0f);
    }

    void DisableText()
    {
        GetComponent<Text>().enabled = false;
    }

    IEnumerator Wait(float sec)
    {
        yield return new WaitForSeconds(sec);
    }

}
