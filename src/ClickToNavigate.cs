/*
 * Sends the MinionNavigator on the same object to the world point under the mouse when the Move
 * button is pressed.
 */
using UnityEngine;

public class ClickToNavigate : MonoBehaviour
{
    MinionNavigator navigator;

    void Awake()
    {
        navigator = GetComponent<MinionNavigator>();
    }

    void Update()
    {
        if (Input.GetButtonDown("Move"))
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            navigator.SetDestination(pos);
        }
    }
}
