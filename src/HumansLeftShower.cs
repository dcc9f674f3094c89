/*
 * Shows the remaining Human-tagged objects as count/total, counting them once in Start, and
 * activates winPanel when DownCount brings count below one, e.g. from 3/3 down to 0/3.
 */
using UnityEngine;
using UnityEngine.UI;

public class HumansLeftShower : MonoBehaviour {
    public Text text;
    public GameObject winPanel;
    private int totalCount;
    private int count;
    void Start()
    {
        totalCount = GameObject.FindGameObjectsWithTag("Human").Length;
        count = totalCount;
        text.text = count + "/" + totalCount;
    }
    public void DownCount()
    {
        count -=1;
        text.text = count + "/" + totalCount;
        if (count<1)
        {
            winPanel.SetActive(true);
        }
    }
	
}
