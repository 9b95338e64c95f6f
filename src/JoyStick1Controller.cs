/*
 * Relays on-screen joystick press and release events to the HeroController on the object tagged
 * "Player". Up and Down map to the hero's Top and Bottom methods. Jump and the attacks forward
 * presses only.
 */
using UnityEngine;

public class JoyStick1Controller : MonoBehaviour
{
    private HeroController heroController;

    void Start()
    {
        // The hero is looked up once here, so every handler needs Start to have run and a tagged
        // Player carrying HeroController.
        heroController = GameObject.FindGameObjectWithTag("Player").GetComponent<HeroController>();
    }

    void Update()
    {
        
    }

    public void RightDown()
    {
        heroController.RightDown();
    }

    public void RightUp()
    {
        heroController.RightUp();
    }

    public void LeftDown()
    {
        heroController.LeftDown();
    }

    public void LeftUp()
    {
        heroController.LeftUp();
    }

    public void UpDown()
    {
        heroController.TopDown();
    }

    public void UpUp()
    {
        heroController.TopUp();
    }

    public void DownDown()
    {
        heroController.BottomDown();
    }

    public void DownUp()
    {
        heroController.BottomUp();
    }

    public void JumpDown()
    {
        heroController.Jump();
    }

    /// <summary>
    /// Releasing jump deliberately reaches nothing on the hero.
    /// </summary>
    public void JumpUp()
    {

    }

    public void AttackDown()
    {
        heroController.AttackDown();
    }

    public void AttackMPDown()
    {
        heroController.AttackMp();
    }
}
