/*
 * Creates poolSize inactive coin instances in Awake and keeps them in a queue behind a static
 * instance. GetObjFromPool activates and places the next coin, and ReturnObjToPool deactivates it
 * and puts it back in the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinPool : MonoBehaviour
{
    [SerializeField] private GameObject coinPrefab;
    [SerializeField] private int poolSize = 4;

    Queue<GameObject> coinQueue = new Queue<GameObject>();

    public static CoinPool instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        InitializePool();
    }

    private void InitializePool()
    {
        coinQueue = new Queue<GameObject>();

        for (int i = 0; i < poolSize; i++)
        {
            GameObject coinInstance = Instantiate(coinPrefab);
            coinInstance.SetActive(false);
            coinQueue.Enqueue(coinInstance);
        }
    }

    public GameObject GetObjFromPool(Vector3 targetPos)
    {
        // The pool never grows: once every coin is out, Dequeue on the empty queue throws
        // InvalidOperationException.
        GameObject objToSpawn = coinQueue.Dequeue();
        objToSpawn.SetActive(true);
        objToSpawn.transform.position = targetPos;
        return objToSpawn;
    }

    public void ReturnObjToPool(GameObject coin)
    {
        coin.SetActive(false);
        coinQueue.Enqueue(coin);
    }
}
