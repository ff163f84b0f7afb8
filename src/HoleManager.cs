/*
 * Spawns holes from a pool of inactive prefab copies made in Start. Each Update advances the game
 * clock, spawns a hole when the countdown runs out, and shortens the spawn interval. A spawned
 * hole goes to y 2.5 within 8 units of the origin on X and Z, and its gear, child 1, is aimed at
 * the origin with an upward part of Range. Reset rebuilds the pool with 500 holes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoleManager : MonoBehaviour {

    public GameObject HolePrefab;
    public int PoolSize;
    public float SpawnFrequency;
    public float Range;

    private Queue holePool;
    private float currentTimer;

    private float timePassed;
    private bool step1;
    private bool step2;
    private bool step3;
    private bool step4;
    private bool step5;
    private bool step6;

    // Use this for initialization
    void Start ()
    {
        holePool = new Queue();

        for (int i = 0; i < PoolSize; i++)
        {
            GameObject hole = Instantiate(HolePrefab,transform);
            hole.SetActive(false);
            holePool.Enqueue(hole);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {

        timePassed += Time.deltaTime;

        SpawnHole();

        CheckSpawnFrequency();
    }


    /// <summary>
    /// Every 15 s up to 90 s the interval is multiplied by 0.75, at most one step per frame; from 2
    /// s it goes 1.5, 1.125 and on to about 0.36 s after six steps.
    /// </summary>
    void CheckSpawnFrequency()
    {
        if (timePassed >= 15 && !step1)
        {
            step1 = true;
            SpawnFrequency *= 0.75f;
        }
        else if (timePassed >= 30 && !step2)
        {
            step2 = true;
            SpawnFrequency *= 0.75f;
        }
        else if (timePassed >= 45 && !step3)
        {
            step3 = true;
            SpawnFrequency *= 0.75f;
        }
        else if (timePassed >= 60 && !step4)
        {
            step4 = true;
            SpawnFrequency *= 0.75f;
        }
        else if (timePassed >= 75 && !step5)
        {
            step5 = true;
            SpawnFrequency *= 0.75f;
        }
        else if (timePassed >= 90 && !step6)
        {
            step6 = true;
            SpawnFrequency *= 0.75f;
        }

    }

    void SetHole(Vector3 position)
    {
        // Once the queue is empty no hole spawns until Reset refills it.
        if (holePool.Count <= 0)
            return;

        GameObject hole = (GameObject)holePool.Dequeue();
        hole.transform.position = position;
        hole.SetActive(true);
        CalculateShot(hole);
    }
	
    void SpawnHole()
    {
        currentTimer -= Time.deltaTime;

        // currentTimer starts at 0, so the first hole appears on the first Update.
        if (currentTimer <= 0)
        {
            currentTimer = SpawnFrequency;
            Vector3 position = Random.insideUnitSphere * 8;
            position = new Vector3(position.x, 2.5f, position.z);
            SetHole(position);
        }

    }
    void CalculateShot(GameObject hole)
    {
        Vector3 direction = Vector3.zero - hole.transform.position;

        GearBehaviour gear = hole.transform.GetChild(1).gameObject.GetComponent<GearBehaviour>();

        gear.SetForceDirection(new Vector3(direction.x,Range,direction.z));
        // Random.Range on floats gives a force between Range-2 and Range; the gear normalizes the
        // direction, so only its proportions matter here.
        gear.SetForce(Random.Range(Range-2,Range));
    }

    public void Reset()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        PoolSize = 500;
        holePool.Clear();
        for (int i = 0; i < PoolSize; i++)
        {
            GameObject hole = Instantiate(HolePrefab, transform);
            hole.SetActive(false);
            holePool.Enqueue(hole);
        }
    }


   
}
