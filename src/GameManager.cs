using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game manager lives through all scenes.
/// It holds the prefabs, assets and settings of the game.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The only game manager instance.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// Nickname prefab.
    /// </summary>
    public GameObject nicknamePrefab;
    /// <summary>
    /// Prop states prefab.
    /// </summary>
    public GameObject propStatesPrefab;
    /// <summary>
    /// Health bar prefab.
    /// </summary>
    public GameObject healthBarPrefab;
    /// <summary>
    /// Flying prop prefab.
    /// </summary>
    public GameObject propPrefab;
    /// <summary>
    /// Food prefab.
    /// </summary>
    public GameObject foodPrefab;
    /// <summary>
    /// Materials of a sneaking player.
    /// </summary>
    public Material[] sneakMaterials;
    /// <summary>
    /// Materials of a poisoned actor.
    /// </summary>
    public Material[] poisonMaterials;
    /// <summary>
    /// Prop icons named after the prop classes.
    /// </summary>
    public Sprite[] propIcons;
    /// <summary>
    /// Sound effects.
    /// </summary>
    public AudioClip[] sounds;
    /// <summary>
    /// Player nickname.
    /// </summary>
    public string playerName = "Player";
    /// <summary>
    /// Debug mode.
    /// </summary>
    public bool debug;
    /// <summary>
    /// Foods on the map.
    /// </summary>
    public int foodCount = 20;
    /// <summary>
    /// Half the width of the map.
    /// </summary>
    public float mapSize = 20;
    /// <summary>
    /// Plays the sound effects.
    /// </summary>
    private AudioSource audioSource;
    /// <summary>
    /// A new list of the prop types that boxes give.
    /// Invincible comes from a hit, not from a box.
    /// </summary>
    public List<Type> clonePropTypes
    {
        get
        {
            return new List<Type> { typeof(Confuse), typeof(Faster), typeof(Healing), typeof(Invert), typeof(Poison), typeof(Roll), typeof(Shield), typeof(Slower), typeof(Sneak), typeof(Strong) };
        }
    }
    /// <summary>
    /// Keep the first game manager across scenes. A later one destroys itself.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            audioSource = GetComponent<AudioSource>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Get prop icon by prop name.
    /// </summary>
    /// <param name="name">Prop class name.</param>
    /// <returns>Prop icon.</returns>
    public Sprite GetPropIcon(string name)
    {
        return Array.Find(propIcons, icon => icon.name == name);
    }
    /// <summary>
    /// Play a sound effect once.
    /// </summary>
    /// <param name="name">Sound name.</param>
    public void PlaySound(string name)
    {
        audioSource.PlayOneShot(Array.Find(sounds, sound => sound.name == name));
    }
    /// <summary>
    /// Load scene by name.
    /// </summary>
    /// <param name="name">Scene name.</param>
    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }
    /// <summary>
    /// Called by game controller when game start.
    /// </summary>
    public void OnGameStart()
    {
        for (int i = 0; i < foodCount; i++)
        {
            SpawnFood();
        }
    }
    /// <summary>
    /// Spawn a food at a random place on the map.
    /// </summary>
    public void SpawnFood()
    {
        GameController.GetInstance().CreateFood(new Vector3(UnityEngine.Random.Range(-mapSize, mapSize), 0, UnityEngine.Random.Range(-mapSize, mapSize)));
    }
    /// <summary>
    /// Called by game controller when game over.
    /// </summary>
    /// <param name="win">Whether the player won.</param>
    public void OnGameOver(bool win)
    {
        PlaySound(win ? "win" : "lose");
    }
    /// <summary>
    /// Keep the best score.
    /// </summary>
    /// <param name="kills">Kills of this game.</param>
    public void UpdateScore(int kills)
    {
        if (kills > EzPrefs.GetInt("Best", 0, true))
        {
            EzPrefs.SetInt("Best", kills, true);
        }
    }
    /// <summary>
    /// Super rock achievement.
    /// </summary>
    /// <param name="kills">Kills by rock.</param>
    public static void ReachSuperRock(int kills)
    {
        Reach("SuperRock", kills);
    }
    /// <summary>
    /// Super scissors achievement.
    /// </summary>
    /// <param name="kills">Kills by scissors.</param>
    public static void ReachSuperScissors(int kills)
    {
        Reach("SuperScissors", kills);
    }
    /// <summary>
    /// Super paper achievement.
    /// </summary>
    /// <param name="kills">Kills by paper.</param>
    public static void ReachSuperPaper(int kills)
    {
        Reach("SuperPaper", kills);
    }
    /// <summary>
    /// Poison hand achievement.
    /// </summary>
    /// <param name="kills">Kills by poison.</param>
    public static void ReachPoisonHand(int kills)
    {
        Reach("PoisonHand", kills);
    }
    /// <summary>
    /// Ghost hand achievement.
    /// </summary>
    /// <param name="kills">Kills while sneaking.</param>
    public static void ReachGhostHand(int kills)
    {
        Reach("GhostHand", kills);
    }
    /// <summary>
    /// Unlock the achievement once at 10 kills.
    /// </summary>
    /// <param name="achievement">Achievement key.</param>
    /// <param name="kills">Kills counted for it.</param>
    private static void Reach(string achievement, int kills)
    {
        if (kills >= 10 && EzPrefs.GetInt(achievement, 0, true) == 0)
        {
            EzPrefs.SetInt(achievement, 1, true);
            Debug.Log("Achievement unlocked: " + achievement);
        }
    }
}
