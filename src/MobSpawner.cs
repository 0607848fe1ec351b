/*
 * EnemySpawnInfo is a serializable spawn record for the inspector. MobSpawner waits for delay and
 * one more frame. It then creates mobs[0], mobs[1] and mobs[2] at (0,100), turned 180 degrees,
 * half a second apart. Each flies in to (0,5), (3,5) or (-3,5). The mobs array needs three
 * entries, and each must have an Enemy component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    [System.Serializable]
    public class EnemySpawnInfo
    {
        public GameObject prefab;
        [HideInInspector]
        public Enemy enemy;
        public int count;
        public Vector2 location;
        public float delay;
        public bool relateToSite = true;
    }

    public class MobSpawner : MonoBehaviour
    {
        public GameObject[] mobs;
        public float delay;

        void Start()
        {
            StartCoroutine(Spawn());
        }

        private IEnumerator Spawn()
        {
            yield return new WaitForSeconds(delay);
            yield return 0;

            Instantiate(
                mobs[0],
                new Vector3(0, 100, 0),
                Quaternion.AngleAxis(180, Vector3.forward)
            ).GetComponent<Enemy>().Enter(0, 5);

            yield return new WaitForSeconds(0.5f);
            Instantiate(
                mobs[1],
                new Vector3(0, 100),
                Quaternion.AngleAxis(180, Vector3.forward)
            ).GetComponent<Enemy>().Enter(3, 5);

            yield return new WaitForSeconds(0.5f);
            Instantiate(
                mobs[2],
                new Vector3(0, 100),
                Quaternion.AngleAxis(180, Vector3.forward)
            ).GetComponent<Enemy>().Enter(-3, 5);
        }
    }
}
