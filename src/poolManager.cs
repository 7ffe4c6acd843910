using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out body parts, eatables and ejected masses at a position; one handed back waits out of
/// sight in its pool until it is asked for again, and a new one is made only when the pool is
/// empty.
/// </summary>
public class poolManager : MonoBehaviour
{
    public GameObject bodyPartPrefab;
    public GameObject eatablePrefab;
    public GameObject ejectedMassPrefab;
    public static poolManager instance;

    Stack<GameObject> bodyParts = new Stack<GameObject>();
    Stack<GameObject> ejectedMasses = new Stack<GameObject>();

    // Set in Awake, since CollisionSystem and GameManager spawn from their Start.
    void Awake()
    {
        instance = this;
    }

    public GameObject SpawnBodyPart(Vector3 pos)
    {
        return Spawn(bodyParts, bodyPartPrefab, pos);
    }

    public void AddBodyPartsToPool(GameObject go)
    {
        AddToPool(bodyParts, go);
    }

    /// <summary>
    /// Eaten eatables are moved to a new spot, never handed back, so they have no pool.
    /// </summary>
    public GameObject SpawnEatableObject(Vector3 pos)
    {
        return Instantiate(eatablePrefab, pos, Quaternion.identity);
    }

    public GameObject SpawnEjectedMass(Vector3 pos)
    {
        return Spawn(ejectedMasses, ejectedMassPrefab, pos);
    }

    public void AddEjectedMassesToPool(GameObject go)
    {
        AddToPool(ejectedMasses, go);
    }

    GameObject Spawn(Stack<GameObject> pool, GameObject prefab, Vector3 pos)
    {
        if (pool.Count == 0)
        {
            return Instantiate(prefab, pos, Quaternion.identity);
        }
        var go = pool.Pop();
        go.transform.position = pos;
        go.SetActive(true);
        return go;
    }

    void AddToPool(Stack<GameObject> pool, GameObject go)
    {
        go.SetActive(false);
        go.transform.position = new Vector3(-500, -500, 0);
        pool.Push(go);
    }
}
