using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Worm names: the player's comes from the main menu's name field, the others at random from the
/// names resource, one name a line.
/// </summary>
public class nameScript : MonoBehaviour
{
    public Text nameField;
    string playerName;
    string[] names;

    // Loaded in Awake, since GameManager.Start names the first worms.
    void Awake()
    {
        names = (Resources.Load("names") as TextAsset).text.Split('\n');
    }

    /// <summary>
    /// A blank field gives the player a random name.
    /// </summary>
    public void setPlayerName()
    {
        playerName = nameField.text.Trim();
        if (playerName == string.Empty)
        {
            getRandomName(true);
        }
    }

    public string getPlayerName()
    {
        return playerName;
    }

    /// <summary>
    /// With forPlayer the name is also kept as the player's.
    /// </summary>
    public string getRandomName(bool forPlayer)
    {
        string randomName = names[Random.Range(0, names.Length)].Trim();
        if (forPlayer)
        {
            playerName = randomName;
        }
        return randomName;
    }
}
