using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one booster of each kind on the map. A picked one leaves the map and comes back at a new
/// free spot after timeToComeBack seconds.
/// </summary>
public class BoosterManager : MonoBehaviour
{
    public GameObject boosterPrefab;
    public List<Booster> activeBoosters = new List<Booster>();
    public float timeToComeBack = 10f;
    public static BoosterManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Boosters start off the map and are placed by the first MyUpdate, once the worms are there
    /// to keep clear of.
    /// </summary>
    void Start()
    {
        foreach (BoosterType type in System.Enum.GetValues(typeof(BoosterType)))
        {
            var clone = Instantiate(boosterPrefab);
            var booster = new Booster();
            booster.Sprite = clone.GetComponent<SpriteRenderer>();
            booster.Transform = clone.transform;
            booster.boosterType = type;
            booster.Scale = 1.5f;
            PassiveBooster(booster);
            booster.timeToComeBack = 0;
            activeBoosters.Add(booster);
        }
    }

    public void MyUpdate()
    {
        for (int i = 0; i < activeBoosters.Count; i++)
        {
            Booster booster = activeBoosters[i];
            if (!booster.isLive && (booster.timeToComeBack -= Time.deltaTime) <= 0)
            {
                booster.Position = GameManager.instance.GetUniquePosition();
                booster.isLive = true;
            }
        }
    }

    public void PassiveBooster(Booster booster)
    {
        booster.isLive = false;
        booster.timeToComeBack = timeToComeBack;
        booster.Position = new Vector3(-500, -500, 0);
    }
}
