/*
 * Keeps a persistent, globally reachable instance that requests a fixed web address every five
 * seconds and sets hasInternet by whether the request finished without an error.
 */
using System.Collections;
using UnityEngine;

public class InternetChecker : MonoBehaviour
{
    public static InternetChecker Instance { get; set; }

    public bool hasInternet;


    void Start()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        StartCoroutine("TestInternet");
    }

    void Update()
    {

    }

    IEnumerator TestInternet()
    {
        while(true)
        {
            var internet = new WWW("https://www.google.com");
            yield return internet;
            // A non-null error of any kind counts as no connection.
            if (internet.error != null)
            {
                hasInternet = false;
            }
            else
            {
                hasInternet = true;
            }
            internet.Dispose();
            yield return new WaitForSeconds(5);
        }
    }
}
