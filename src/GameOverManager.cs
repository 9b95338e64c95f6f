/*
 * Button handlers that forward home and replay clicks to the shared GameManager instance.
 */
using UnityEngine;


public class GameOverManager : MonoBehaviour
{

    public void OnClickHomeButton()
    {
        GameManager.instance.Restart();
    }

    public void OnClickReplayButton()
    {
        GameManager.instance.Replay();
    }

}
