/*
 * Builds the battle scene in a fixed order: the controllers, then the application with its models,
 * sound and guardian view, then the hidden enemy, the three hidden guardians with their ammo
 * sliders, the HUD texts and the camera. Views and HUD managers reach the application through
 * MVCElement.app, which is a FindObjectOfType lookup. Load therefore wires every reference that
 * the scripts later read through app.model, app.view, app.hudObjectReferences and
 * app.inGameObjectReferences.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle scene: its GameObjects with the game's components and their settings, as Unity loads it.
/// </summary>
public static class BattleScene
{
    /// <summary>Empties the world, builds the scene and runs its first frame.</summary>
    public static MVCApplication Load()
    {
        // Clearing comes first because the tests call Load again, and MVCElement.app takes
        // whichever MVCApplication FindObjectOfType finds, so an earlier scene's application must
        // be gone.
        EngineLoop.Reset();
        // The controllers are enabled before the application exists, and register once it does.
        GameObject controllers = new GameObject("Controllers");
        controllers.AddComponent<BattleController>();
        controllers.AddComponent<EnemyController>();
        controllers.AddComponent<GuardiansController>();

        GameObject application = new GameObject("Application");
        MVCApplication app = application.AddComponent<MVCApplication>();
        app.model.BattleModel = application.AddComponent<BattleModel>();
        app.model.InGameplayModel = application.AddComponent<InGameplayModel>();
        app.model.WorldModel = application.AddComponent<WorldModel>();
        app.model.PlayerModel = application.AddComponent<PlayerModel>();
        app.model.GuardiansModel = application.AddComponent<GuardiansModel>();
        // SoundManagerModel plays through GetComponent<AudioSource>, so the source must sit on
        // this same GameObject.
        application.AddComponent<AudioSource>();
        application.AddComponent<SoundManagerModel>();

        GameObject enemy = new GameObject("Enemy");
        // Set before EnemyModel is added, because EnemyModel.Awake copies this position into
        // InitialPosition, the base of every enemy height.
        enemy.transform.position = new Vector3(0, 0, 10);
        app.model.enemyModel = enemy.AddComponent<EnemyModel>();
        enemy.AddComponent<Animator>();
        app.view.enemyView = enemy.AddComponent<EnemyView>();
        // Stays hidden until EnemyView.EnableEnemy shows it.
        enemy.SetActive(false);

        app.view.guardiansView = application.AddComponent<GuardiansView>();
        GuardiansHUDManager guardiansHUD = application.AddComponent<GuardiansHUDManager>();
        // Order is the GuardiansColors value minus one, the index that GuardiansView and
        // GuardiansHUDManager use.
        string[] colours = { "blue", "yellow", "green" };
        for (int i = 0; i < colours.Length; i++)
        {
            GameObject guardian = new GameObject(colours[i] + " guardian");
            // x = 3i - 3 puts blue at -3, yellow at 0 and green at 3.
            guardian.transform.position = new Vector3(3 * i - 3, 0, 0);
            guardian.AddComponent<Animator>();
            guardian.SetActive(false);
            app.view.guardiansView.guardians.Add(guardian);
            guardiansHUD.ammoSliders.Add(new GameObject(colours[i] + " ammo slider").AddComponent<Slider>());
        }

        app.hudObjectReferences.guardianHUDmanager = guardiansHUD;
        app.hudObjectReferences.battleHUDManager = application.AddComponent<BattleHUDManager>();
        app.hudObjectReferences.battleHUDManager.battleText = new GameObject("battle text").AddComponent<Text>();
        app.hudObjectReferences.upperHUDManager = application.AddComponent<UpperHUDManager>();
        app.hudObjectReferences.upperHUDManager.powersText = new GameObject("powers text").AddComponent<Text>();

        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 5, -10);
        CameraManager cameraManager = camera.AddComponent<CameraManager>();
        cameraManager.standardPosition = camera.transform.position;
        cameraManager.fightPosition = new Vector3(0, 8, -14);
        for (int i = 0; i < 10; i++)
        {
            // Zoom i is (0, 4 + i, -8 - i); for example, index 3 gives (0, 7, -11).
            cameraManager.zoomsList.Add(new Vector3(0, 4 + i, -8 - i));
        }
        app.inGameObjectReferences.cameraManager = cameraManager;

        // One frame at the clock's current step lets Start run, so MVCApplication raises mvcStart
        // before Load returns.
        EngineLoop.Run(Time.deltaTime);
        return app;
    }
}
