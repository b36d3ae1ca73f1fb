/*
 * Swaps the main menu for the skin menu: Button_Pressed fires the "invisible" trigger on four menu
 * animators, shows the skin menu and exit objects, and hides the help, settings and ads objects,
 * while True and False toggle this object.
 */
using UnityEngine;

public class SKIN_UNLOCK_BUTTON : MonoBehaviour
{
    public Animator BLOOW;
    public Animator Play_Button, SKIN_Button, SKILL_Button;
    public GameObject SKIN_MENU, How_To, Setting, Exit, ads_buy;

    public void Button_Pressed()
    {
        BLOOW.SetTrigger("invisible");
        Play_Button.SetTrigger("invisible");
        SKIN_Button.SetTrigger("invisible");
        SKILL_Button.SetTrigger("invisible");
        SKIN_MENU.SetActive(true);
        Exit.SetActive(true);
        How_To.SetActive(false);
        Setting.SetActive(false);
        ads_buy.SetActive(false);
    }

    public void True()
    {
        gameObject.SetActive(true);
    }

    public void False()
    {
        gameObject.SetActive(false);
    }
}
