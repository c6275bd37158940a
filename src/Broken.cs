/*
 * Counts crystals delivered to the ship and shows them as applied/required. Once the count reaches
 * the requirement, it marks the ship repaired and shows the victory screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Broken : MonoBehaviour
{
    public int crystalsApplied;
    public int crystalsRequired = 3;
    public bool repaired;
    public Text uiText;
    public GameObject victoryScreen;

    /// <summary>
    /// Starts at -1 so the first frame always writes the text, for example 0/3.
    /// </summary>
    private int prevApplied = -1;
    // Update is called once per frame
    void Update()
    {
        if (prevApplied != crystalsApplied)
        {
            uiText.text = crystalsApplied + "/" + crystalsRequired;
            prevApplied = crystalsApplied;
        }
        if (crystalsApplied >= crystalsRequired)
        {
            Debug.Log("Repaired!");
            repaired = true;
            // Destroy waits until the end of the frame, so the next line still runs; after that,
            // Update stops.
            Destroy(this);
            victoryScreen.SetActive(true);
        }
        else
        {
            victoryScreen.SetActive(false);
        }
    }
}
