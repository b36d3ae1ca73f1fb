/*
 * Checks the main menu's unlock buttons and the skill menu's lock manager, and how saved or
 * level-based unlocks fill SpawnSkill's power-up slots. The tests build scenes from the Scene
 * helpers, step or run the engine, and then read scene objects, PlayerPrefs and the statics on Exp
 * and SpawnSkill. State carried between scenes within a test travels through PlayerPrefs and those
 * statics, because LoadEmptyScene does not reset them. The last test links a kill, the exp it
 * grants, the level and a slot filling in the middle of a game.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
    [Theory]
    [InlineData(typeof(SKILL_UNLOCK_BUTTON), "SKILL_MENU")]
    [InlineData(typeof(SKIN_UNLOCK_BUTTON), "SKIN_MENU")]
    public void The_menu_button_fades_the_buttons_opens_its_menu_and_closes_the_other_panels(Type type, string menu)
    {
        // Each object is named exactly like the button's public field for it, so the reflection
        // loop below can find that field by the object's name.
        var animators = new[] { "BLOOW", "Play_Button", "SKIN_Button", "SKILL_Button" }.Select(name => Thing(name, 0).AddComponent<Animator>()).ToArray();
        // The panel order fixes the order of the expected values in the activeSelf check below:
        // the test's own menu first, then Exit, How_To, Setting and ads_buy.
        var panels = new[] { menu, "Exit", "How_To", "Setting", "ads_buy" }.Select(name => Thing(name, 0)).ToArray();
        // The menu and Exit start hidden and the other three start shown, so the press must turn
        // each of the five around for the check to pass.
        panels[0].SetActive(false);
        panels[1].SetActive(false);
        var button = Thing(type.Name, 0).AddComponent(type);
        foreach (var field in animators.Select(a => a.gameObject).Concat(panels))
            type.GetField(field.name).SetValue(button, field.GetComponent<Animator>() ?? (object)field);
        Engine.Step();

        ((dynamic)button).Button_Pressed();
        Assert.All(animators, animator => Assert.True(animator.GetBool("invisible")));
        Assert.Equal(new[] { true, true, false, false, false }, panels.Select(p => p.activeSelf));

        ((dynamic)button).False();
        // False and True switch the button's own GameObject off and back on.
        Assert.False(button.gameObject.activeSelf);
        ((dynamic)button).True();
        Assert.True(button.gameObject.activeSelf);
    }

    [Fact]
    public void A_saved_particle_unlock_shows_in_the_skill_menu_is_saved_again_and_reaches_SpawnSkill()
    {
        // The saved flag is set before the manager exists, so the next step already sees the
        // particle unlocked.
        PlayerPrefs.SetInt("Particle_unlock_system", 1);
        var locks = Locks();
        Engine.Step();
        Assert.False(locks.SetOFF_Button_Particle.activeSelf);
        Assert.Same(locks.UNLOKCED_Particle, locks.SKILL_Image_Particle.sprite);
        Assert.True(locks.SetOFF_Button_explode.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Particle_unlock_system"));

        // Only scene objects go away here; the saved prefs and the statics stay, which is how the
        // unlock carries over to the new SpawnSkill.
        Engine.LoadEmptyScene();
        var skills = Skills();
        Engine.Step();
        // Slot 5 holds the particle power-up; slot 2, the explode slot, stays empty because only
        // the particle unlock was saved.
        Assert.Same(skills.ParticleChance, skills.Prefabs[5]);
        Assert.Null(skills.Prefabs[2]);
    }

    [Fact]
    public void Skills_unlock_at_levels_20_30_50_and_70_and_explode_also_by_its_saved_unlock()
    {
        // Every level gets a fresh scene, so no lock state leaks from one level to the next.
        for (int level = 0; level <= 80; level++)
        {
            Engine.LoadEmptyScene();
            Exp.level = level;
            var locks = Locks();
            var skills = Skills();
            Engine.Step();
            var locked = new[] { locks.Button_Particle_OFF, locks.Button_Explode_OFF, locks.Button_LaserBeamOFF, locks.Button_OneBLOW_OFF }.Select(b => b.activeSelf);
            // At level 25, for example, the particle lock is hidden and the explode, laser and
            // one-blow locks still show.
            Assert.Equal(new[] { level < 20, level < 30, level < 50, level < 70 }, locked);
            Assert.Equal(level >= 50, locks.SKILL_Laser_Image.sprite == locks.Laser_UNLOKCED);
            // Slots 2, 3, 5 and 6 belong to explode, laser, particle and one blow, so their
            // thresholds are 30, 50, 20 and 70.
            Assert.Equal(new[] { level < 30, level < 50, level < 20, level < 70 }, new[] { 2, 3, 5, 6 }.Select(slot => skills.Prefabs[slot] == null));
        }

        Exp.level = 0;
        PlayerPrefs.SetInt("Explode_unlock_system", 1);
        Engine.LoadEmptyScene();
        var savedLocks = Locks();
        var savedSkills = Skills();
        // At level 0 the saved explode flag alone must unlock explode and fill slot 2, while
        // particle stays locked.
        Engine.Run(0.04f);
        Assert.False(savedLocks.SetOFF_Button_explode.activeSelf);
        Assert.Same(savedLocks.UNLOKCED_explode, savedLocks.SKILL_Image_explode.sprite);
        Assert.Same(savedSkills.ExplodeChance, savedSkills.Prefabs[2]);
        Assert.Null(savedSkills.Prefabs[5]);
    }

    [Fact]
    public void The_level_follows_exp_so_a_kill_mid_game_adds_its_power_up()
    {
        Thing("Exp", 0).AddComponent<Exp>();
        var skills = Skills();
        NewEnemy(typeof(Enemy), 20, life: 5);
        // 1955 exp gives level 19, so the level-20 particle slot is still empty.
        Exp.exp = 1955;
        Engine.Step();
        Assert.Equal(19, Exp.level);
        Assert.Null(skills.Prefabs[5]);

        // The OneBlow zone, with radius 3, sits on the enemy at x 20; the kill lifts exp from 1955
        // to 2000, reaching level 20, and slot 5 fills without a new scene.
        Zone("OneBlow", 20);
        Engine.Run(0.04f);
        Assert.Equal(2000, Exp.exp);
        Assert.Equal(20, Exp.level);
        Assert.Same(skills.ParticleChance, skills.Prefabs[5]);
    }
}
