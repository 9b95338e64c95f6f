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
        continueButton.SetActive(levelManager.LEVEL_NUMBER > 1);
    }

    public void OnClickStartGameButton()
    {
        PlayerPrefs.DeleteKey("level_number");
        PlayerPrefs.DeleteKey("story_index");
        PlayerPrefs.DeleteKey("weapon");
        PlayerPrefs.DeleteKey("key_coin");
        PlayerPrefs.DeleteKey("key_hp");
        PlayerPrefs.DeleteKey("key_mp");
        PlayerPrefs.DeleteKey("key_hp_item");
        PlayerPrefs.DeleteKey("key_mp_item");
        GameManager.instance.StartGame();
    }

    public void OnClickContinueButton()
    {
        GameManager.instance.StartGame();
    }
}
