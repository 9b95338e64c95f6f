/*
 * Drives the home menu: it shows the continue button only past level 1, and both buttons call
 * GameManager.StartGame, the start button first erasing saved progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class HomeController : MonoBehaviour
{
    public GameObject startGameButton;
    public GameObject continueButton;
    private LevelManager levelManager;

    void Awake()
    {
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }

    void OnEnable()
    {
        // Unity runs Awake before OnEnable on the same object, so levelManager is already set
        // here.
        continueButton.SetActive(levelManager.LEVEL_NUMBER > 1);
    }

    public void OnClickStartGameButton()
    {
        // Deleting these PlayerPrefs keys clears the saved level, story, weapon, coin, HP, MP and
        // item values, so the new game does not resume them.
        PlayerPrefs.DeleteKey(LevelManager.keyLevelNumber);
        PlayerPrefs.DeleteKey(LevelManager.keyStoryIndex);
        PlayerPrefs.DeleteKey(HeroController.keyWeapon);
        PlayerPrefs.DeleteKey(CoinManager.keyCoin);
        PlayerPrefs.DeleteKey(HPManager.keyHP);
        PlayerPrefs.DeleteKey(MPManager.keyMP);
        PlayerPrefs.DeleteKey(HPItemController.keyHPItem);
        PlayerPrefs.DeleteKey(MPItemController.keyMPItem);
        GameManager.instance.StartGame();
    }

    public void OnClickContinueButton()
    {
        GameManager.instance.StartGame();
    }
}
