/*
 * Typed singleton over GMBase holding scene-name constants and the menu and level controllers,
 * which register themselves from their own Awake or Start.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Management/GameManager")]
public class GameManager : GMBase {
    public static new GameManager Instance {
        get {
            Begin ();
            return (GameManager) Singleton<GMBase>.Instance;
        }
    }

    // Game Names
    public static string GAME = string.Empty;
    public static string STAR_FOX = "StarFox";

    public MenuController controller;
    public LevelController levelController;

    void Start() {
        Version = "1.0.2";
    }
}
