/*
 * Shows skill unlocks on the skill menu by hiding each skill's lock button and swapping in its
 * unlocked sprite. Start loads the saved particle and explode flags from PlayerPrefs and applies
 * the Exp.level thresholds of 20, 30, 50 and 70. Update repeats those level checks every frame.
 * While a saved flag is 1, Update also applies that unlock, sets the public static bool that
 * SpawnSkill reads, and writes the flag back. The static flags are shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class SKILL_UPDATE_MANAGER : MonoBehaviour
{
    /// <summary>
    /// Set true only in Update and never cleared here; SpawnSkill reads it to let the particle
    /// pickup spawn.
    /// </summary>
    public static bool particle_unlock;
    public static int particle_int;
    public static string SAVEDATA_Particle = "Particle_unlock_system";
    public GameObject SetOFF_Button_Particle;
    public Image SKILL_Image_Particle;
    public Sprite UNLOKCED_Particle;

    public static bool explode_unlock;
    public static int explode_int;
    public static string SAVEDATA_Explode = "Explode_unlock_system";
    public GameObject SetOFF_Button_explode;
    public Image SKILL_Image_explode;
    public Sprite UNLOKCED_explode;

    public GameObject Button_LaserBeamOFF;
    public Image SKILL_Laser_Image;
    public Sprite Laser_UNLOKCED;

    public GameObject Button_OneBLOW_OFF;
    public Image SKILL_ONEBLOW_Image;
    public Sprite ONEBLOW_UNLOKCED;

    //EXP

    public GameObject Button_Explode_OFF;
    public Image SKILL_Explode_Image;
    public Sprite Explode_UNLOKCED;

    public GameObject Button_Particle_OFF;
    public Image SKILL_Particle_Image;
    public Sprite Particle_UNLOKCED;

    public void Start()
    {
        // GetInt returns 0 for a missing key, so a fresh save starts with both flag-driven skills
        // locked.
        particle_int = PlayerPrefs.GetInt(SAVEDATA_Particle);
        explode_int = PlayerPrefs.GetInt(SAVEDATA_Explode);

        // Passes for any level of 20 or more; for example, level 35 unlocks particle and explode
        // but not laser or one-blow.
        if (Exp.level == 20 || Exp.level >= 20)
        {
            Button_Particle_OFF.SetActive(false);
            SKILL_Particle_Image.sprite = Particle_UNLOKCED;
        }
        if (Exp.level == 30 || Exp.level >= 30)
        {
            Button_Explode_OFF.SetActive(false);
            SKILL_Explode_Image.sprite = Explode_UNLOKCED;
        }
        if (Exp.level == 50 || Exp.level >= 50)
        {
            Button_LaserBeamOFF.SetActive(false);
            SKILL_Laser_Image.sprite = Laser_UNLOKCED;
        }

        if (Exp.level == 70 || Exp.level >= 70)
        {
            Button_OneBLOW_OFF.SetActive(false);
            SKILL_ONEBLOW_Image.sprite = ONEBLOW_UNLOKCED;
        }
    }

    public void Update()
    {
        // Once the static value is 1, from the load or set by other code, this block runs every
        // frame and re-saves 1 under the same key.
        if (particle_int == 1)
        {
        SetOFF_Button_Particle.SetActive(false);
        SKILL_Image_Particle.sprite = UNLOKCED_Particle;
        particle_unlock = true;
        particle_int = 1;
        PlayerPrefs.SetInt(SAVEDATA_Particle, particle_int);
        }
        
        if (explode_int == 1)
        {
            SetOFF_Button_explode.SetActive(false);
            SKILL_Image_explode.sprite = UNLOKCED_explode;
            explode_unlock = true;
            explode_int = 1;
            PlayerPrefs.SetInt(SAVEDATA_Explode, explode_int);
        }

        // Repeating the level checks each frame shows an unlock as soon as Exp.level crosses a
        // threshold, without reloading the menu.
        if (Exp.level == 20 || Exp.level >= 20)
        {
            Button_Particle_OFF.SetActive(false);
            SKILL_Particle_Image.sprite = Particle_UNLOKCED;
        }
        if (Exp.level == 30 || Exp.level >= 30)
        {
            Button_Explode_OFF.SetActive(false);
            SKILL_Explode_Image.sprite = Explode_UNLOKCED;
        }
        if (Exp.level == 50 || Exp.level >= 50)
        {
            Button_LaserBeamOFF.SetActive(false);
            SKILL_Laser_Image.sprite = Laser_UNLOKCED;
        }

        if (Exp.level == 70 || Exp.level >= 70)
        {
            Button_OneBLOW_OFF.SetActive(false);
            SKILL_ONEBLOW_Image.sprite = ONEBLOW_UNLOKCED;
        }
    }
}
