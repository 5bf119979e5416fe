/*
 * Keeps a population of zombies on the map and a running kill tally. Start loads the tally from
 * PlayerPrefs, shows it and spawns the first zombie. Each spawn attempt then schedules the next
 * through the GamePause coroutine, so spawning repeats for as long as this component runs. Zombies
 * report kills back through AddKilledZombie, and ChangeOpponent retargets every live zombie, and
 * all later spawns, at whichever body the player now controls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
    [SerializeField]
    private Transform trans;
    [SerializeField]
    private Transform car;
    private Transform opponent;
    private int zombieKilled=0;
    [SerializeField]
    private GameObject[] zombiePrefs;
    [SerializeField]
    private Text killedText;

    /// <summary>
    /// Fixed spawn points; one is picked uniformly for each spawn.
    /// </summary>
    private Vector3[] zombiePos =
    {
        new Vector3(-150, 0.21f, 193),
        new Vector3(-248, 0.21f, 193),
        new Vector3(-248, 0.21f, 106),
        new Vector3(-345, 0.21f, 106),
        new Vector3(-345, 0.21f, 19),
        new Vector3(-23, 0.21f, 19),
        new Vector3(-23, 0.21f, -58),
        new Vector3(-23, 0.21f, -144),
        new Vector3(-23, 0.21f, -232),
        new Vector3(73, 0.21f, -232),
        new Vector3(73, 0.21f, -144),
        new Vector3(264, 0.21f, -57),
        new Vector3(264, 0.21f, 113),
        new Vector3(264, 0.21f, 198),
        new Vector3(264, 0.21f, 283),
        new Vector3(167, 0.21f, 113),
        new Vector3(360, 0.21f, 198),
        new Vector3(360, 0.21f, 28),
        new Vector3(-151, 0.21f, 278),
        new Vector3(73, 0.21f, -58)
    };
    void Start ()
    {      
        if (PlayerPrefs.HasKey("zombieKilled"))
        {
            zombieKilled = PlayerPrefs.GetInt("zombieKilled");
        }
        killedText.text = "x " + zombieKilled.ToString();
        opponent = trans;
        CreateZombieOnPos();
    }
    IEnumerator GamePause()
    {
        // The integer overload excludes its upper bound, so the wait is a whole number of seconds
        // from 15 to 29.
        yield return new WaitForSeconds(Random.Range(15,30));
        CreateZombieOnPos();
    }
    public void CreateZombieOnPos()
    {
        // Dead zombies are untagged, so they stop counting toward the cap of 10 before their
        // objects are destroyed.
        if(CheckCountOfZombie() < 10)
        {
            int zombiePosInt = Random.Range(0,zombiePos.Length);
            // Only indexes 0 to 4 are drawn, so zombiePrefs needs at least five entries.
            GameObject zombie = Instantiate(zombiePrefs[Random.Range(0, 5)], zombiePos[zombiePosInt], Quaternion.identity);
            zombie.GetComponent<Zombie>().SetOpponent(opponent);
        }
        StartCoroutine(GamePause());
    }
    public void AddKilledZombie()
    {
        zombieKilled++;
        killedText.text = "x " + zombieKilled.ToString();
        // Saving at once keeps the total if the app closes; Menu reads this same key as the best
        // result.
        PlayerPrefs.SetInt("zombieKilled", zombieKilled);
        PlayerPrefs.Save();
    }
    private int CheckCountOfZombie()
    {
        return GameObject.FindGameObjectsWithTag("Zombie").Length;
    }
    public void ChangeOpponent(Transform opp)
    {
        opponent = opp;
        foreach(var item in FindObjectsOfType<Zombie>())
        {
            item.SetOpponent(opponent);
        }
    }
}
