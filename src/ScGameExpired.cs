/*
 * Writes PrefMgr.StopDate, in long date format, into the "StopDate" text object.
 */
using UnityEngine;

public class ScGameExpired : MonoBehaviour
{
    public ScGameExpired()
    {
    }
    void Start()
    {
        GameObject GO = GameObject.Find("StopDate");

        GO.guiText.text = PrefMgr.StopDate.ToString("D");
    }

    void Update()
    {

    }
}
