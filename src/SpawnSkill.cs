/*
 * Spawns skill pickups drawn from a seven-slot Prefabs array, where locked skills leave their slot
 * null. Start and then every Update fill slots from SKILL_UPDATE_MANAGER's static flags and
 * Exp.level. The timer runs only while the shared static spawned is 6 or more. Each spawn resets
 * spawned to 0, which freezes the timer until other code raises it again. Each spawn also draws
 * the next gap from the static Min and Max.
 */
using UnityEngine;

public class SpawnSkill : MonoBehaviour
{
	/// <summary>
	/// These feed integer Random.Range, which excludes the maximum, so the defaults give gaps of 5
	/// to 9 whole seconds.
	/// </summary>
	public static int Min = 5;
	public static int Max = 10;
	public GameObject ShieldChance;
	public GameObject BoostChance;
	public GameObject ExplodeChance;
	public GameObject LaserBeamChance;
	public GameObject DoubleSizeChance;
	public GameObject ParticleChance;
	public GameObject OneBlowChance;

	public Transform[] SpawnPoints;
	public GameObject[] Prefabs;

	/// <summary>
	/// Static and shared by every instance; this class only clamps it to 6 or resets it to 0.
	/// </summary>
	public static int spawned;
	public float Timer;
	float TimeSpawn = 2f;
	public float TimeBettwenSpawn = 20f;
	public bool countTime = true;

    // Start is called before the first frame update
    void Start()
    {
        // Indices 0 to 6 are written directly, so the inspector array needs at least seven
        // elements. Slots filled here are never cleared.
        Prefabs[0] = ShieldChance;
        Prefabs[1] = BoostChance;

        // Explode is allowed by its saved flag or by level 30 or more; laser and one-blow depend
        // on level alone.
        if (SKILL_UPDATE_MANAGER.explode_unlock || Exp.level == 30 || Exp.level >= 30)
        {
        Prefabs[2] = ExplodeChance;
        }

        if (Exp.level == 50 || Exp.level >= 50)
        {
        Prefabs[3] = LaserBeamChance;
        }

        Prefabs[4] = DoubleSizeChance;

        // Particle is allowed by its flag or level 20.
        if (SKILL_UPDATE_MANAGER.particle_unlock || Exp.level == 20 || Exp.level >= 20)
        {
        Prefabs[5] = ParticleChance;
        }

        if (Exp.level == 70 || Exp.level >= 70)
        {
        Prefabs[6] = OneBlowChance;
        }

    }

    void Update()
    {
    	// Refilled every frame so a skill unlocked mid-run, by flag or level, joins the pool at
    	// once.
    	Prefabs[0] = ShieldChance;
        Prefabs[1] = BoostChance;

        if (SKILL_UPDATE_MANAGER.explode_unlock || Exp.level == 30 || Exp.level >= 30)
        {
        Prefabs[2] = ExplodeChance;
        }

        if (Exp.level == 50 || Exp.level >= 50)
        {
        Prefabs[3] = LaserBeamChance;
        }

        Prefabs[4] = DoubleSizeChance;

        if (SKILL_UPDATE_MANAGER.particle_unlock || Exp.level == 20 || Exp.level >= 20)
        {
        Prefabs[5] = ParticleChance;
        }

        if (Exp.level == 70 || Exp.level >= 70)
        {
        Prefabs[6] = OneBlowChance;
        }


    	// Values above 6 are clamped to 6, so any count of 6 or more counts the same.
    	if (spawned == 6 || spawned >= 6)
    	{
    		spawned = 6;	
    	}

    	if (!Pause.isPaused)
		{
			if (spawned == 6 || spawned >= 6)
			{
				if (countTime)
				{
					Timer += Time.deltaTime;
				}
			}	
		}

		if (Timer >= TimeSpawn)
		{
			if (!Pause.isPaused)
			{
				if (spawned == 6 || spawned >= 6)
				{
					TimeBettwenSpawn = Random.Range(Min,Max);
					Spawned();
					// Resetting to 0 stops the timer; for example, spawned 6 leads to a spawn and
					// then 0, and nothing here counts it back up.
					spawned = 0;
				}
			}
			TimeSpawn = Timer + TimeBettwenSpawn;
		}
    }
	void Spawned()
	{
			for (int i = 0; i < SpawnPoints.Length; i++)
				{
					int spawnPointIndex = Random.Range(0,SpawnPoints.Length);
					// Integer Random.Range excludes Prefabs.Length, so every slot can be drawn,
					// including a null one.
					int prefabsIndex = Random.Range(0,Prefabs.Length);
					// A locked slot that is still empty is picked again.
					while (Prefabs[prefabsIndex] == null)
					{
						prefabsIndex = Random.Range(0,Prefabs.Length);
					}
					Transform spawnPoint = SpawnPoints[spawnPointIndex];
					GameObject Prefab = Prefabs[prefabsIndex];

					// These logs only report which locked slots are still empty; they do not
					// change the pick.
					if (Prefabs[2] == null)
					{
						Debug.Log("Not Available Yet 2 !");
					}

					if (Prefabs[3] == null)
					{
						Debug.Log("Not Available Yet 3 !");
					}

					if (Prefabs[5] == null)
					{
						Debug.Log("Not Available Yet 5 !");
					}

					if (Prefabs[6] == null)
					{
						Debug.Log("Not Available Yet 6 !");
					}
					
					Instantiate(Prefab,spawnPoint.position,Quaternion.identity);
				}	
	}

}
