/*
 * Keeps a rolling log of battle messages in a static queue shared by every instance, and redraws
 * the whole log into a Text on each push.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleLogManager : MonoBehaviour
{
    public Text log;
    static int MAXNUM = 100;
    static Queue<string> logQueue = new Queue<string>(MAXNUM);
    public void Push(string msg)
    {
        // Once 100 messages are held, the oldest is dropped first, so the log never shows more
        // than 100 lines.
        if (logQueue.Count >= MAXNUM)
        {
            logQueue.Dequeue();
        }

        logQueue.Enqueue(msg);
        log.text = string.Empty;
        foreach (var l in logQueue)
        {
            log.text += l + "\n";
        }
    }
	void Start () {
        log = GameObject.Find("LogText").GetComponent<Text>();
        if (log == null) print("Not found LogText");
	}
}
