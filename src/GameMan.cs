/*
 * Spawns enemy waves from Resources prefabs when something enters this object's trigger. Each wave
 * is chosen by the kill count and a flag for that wave, both kept in PlayerPrefs. Each wave has
 * four enemies, so three waves bring the kill count to 12, the value that Update waits for before
 * loading the boss scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMan : MonoBehaviour
{
    GameObject enemy1Prefab, enemy2Prefab;

    // Start is called before the first frame update
    void Start()
    {
        enemy1Prefab = Resources.Load<GameObject>("Controllers/Enemy1Controller");
        enemy2Prefab = Resources.Load<GameObject>("Controllers/Enemy2Controller");
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame in which Kills equals 12 starts another coroutine, and each one loads the
        // scene after five seconds.
        if (PlayerPrefs.GetInt("Kills") == 12)
        {
            StartCoroutine(goToBoss());
        }
    }

    IEnumerator goToBoss()
    {
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("Boss Level");
    }

    /// <summary>
    /// Any collider entering the trigger runs these checks. The wave flags stay stored in
    /// PlayerPrefs, so each wave spawns only once until they are cleared.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        int kills = PlayerPrefs.GetInt("Kills");
        int wave1 = PlayerPrefs.GetInt("wave1");
        int wave2 = PlayerPrefs.GetInt("wave2");
        int wave3 = PlayerPrefs.GetInt("wave3");

        if (kills == 0 && wave1 == 0)
        {
            Instantiate<GameObject>(enemy1Prefab, new Vector3(450.9f, 0, 133), gameObject.transform.rotation);
            Instantiate<GameObject>(enemy1Prefab, new Vector3(440, 0f, 135), gameObject.transform.rotation);
            Instantiate<GameObject>(enemy2Prefab, new Vector3(444f, 0f, 133), gameObject.transform.rotation);
            Instantiate<GameObject>(enemy2Prefab, new Vector3(444f, 0f, 130), gameObject.transform.rotation);
            PlayerPrefs.SetInt("wave1", 1);
            // Destroying this object stops further triggers after waves one and two. Destruction
            // takes effect at the end of the frame, so the later checks in this call still run.
            Destroy(gameObject);
        }
        if (kills == 4 && wave2 == 0)
        {
            Instantiate<GameObject>(enemy1Prefab, new Vector3(272f, 0f, 145f), gameObject.transform.rotation);
            Instantiate<GameObject>(enemy1Prefab, new Vector3(277f, 0f, 147f), gameObject.transform.rotation);
            Instantiate<GameObject>(enemy2Prefab, new Vector3(272f, 0f, 155f), gameObject.transform.rotation);
            Instantiate<GameObject>(enemy2Prefab, new Vector3(277f, 0f, 155f), gameObject.transform.rotation);
            PlayerPrefs.SetInt("wave2", 1);
            Destroy(gameObject);
        }
        // This branch does not destroy the object, so it stays in the scene after wave three
        // spawns.
        if (kills == 8 && wave3 == 0)
        {
            Instantiate<GameObject>(enemy1Prefab, new Vector3(60f, 0f, 330f), gameObject.transform.rotation);
            Instantiate<GameObject>(enemy1Prefab, new Vector3(65f, 0f, 310f), gameObject.transform.rotation);
            Instantiate<GameObject>(enemy2Prefab, new Vector3(70f, 0f, 340f), gameObject.transform.rotation);
            Instantiate<GameObject>(enemy2Prefab, new Vector3(55f, 0f, 340f), gameObject.transform.rotation);
            PlayerPrefs.SetInt("wave3", 1);
        }
    }
}
