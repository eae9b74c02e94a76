/*
 * Every spawnRate seconds, spawns a random cloud prefab at spawnX with a random z between -20 and
 * 20. Each frame it destroys any tracked cloud whose x has dropped below destroyX. Movement is
 * left to the clouds themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cloud : MonoBehaviour
{

    public GameObject[] clouds;
    public float spawnRate;
    public float spawnX;
    public float destroyX;

    private float count = 0;
    private ArrayList currentClouds = new ArrayList();

    private void Update()
    {
        count += Time.deltaTime;
        CheckIfDestroy();

        // Spawns every spawnRate seconds.
        if (count > spawnRate)
        {
            // Integer Random.Range excludes its maximum, so the index runs from 0 to clouds.Length
            // - 1.
            int cloudIndex = UnityEngine.Random.Range(0, clouds.Length);
            GameObject cloud = (GameObject)Instantiate(clouds[cloudIndex], new Vector3(spawnX, -1, UnityEngine.Random.Range(-20f, 20f)), transform.rotation);
            currentClouds.Add(cloud);

            count = 0;
        }
    }

    private void CheckIfDestroy()
    {
        if (currentClouds.Count != 0)
        {
            // The loop walks over a copy because it removes items from currentClouds while
            // iterating.
            foreach (GameObject cloud in currentClouds.ToArray())
            {
                Vector3 position = cloud.transform.position;

                if (position.x < destroyX)
                {
                    currentClouds.Remove(cloud);
                    Destroy(cloud);
                }
            }
        }
    }

}
