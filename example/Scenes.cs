// The game's scenes, built in code as the Unity scenes would hold them: the objects that the scripts
// find by name or tag, and the public fields that a scene sets. Art and sound are blank
// placeholders; lists of texts (tips, tutorial lines, credits, track names) are placeholders too.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each name is bound to the method that builds its scene, in this order. The Setup comment
    /// calls it scene 0 and Program.Main loads scene 0, so Setup has to stay registered first.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Setup", Setup);
        Engine.RegisterScene("Bridge", Bridge);
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("S01", Level);
    }

    /// <summary>
    /// Every object gets a RectTransform. SetParent with worldPositionStays false makes the given
    /// coordinates local to the parent, and a null parent leaves the object at the root.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name, typeof(RectTransform)) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    static Text Label(string name, Transform parent, string text)
    {
        var t = Add<Text>(Obj(name, parent));
        t.text = text;
        return t;
    }

    /// <summary>
    /// Gives count clips named name 1 to name count, each length seconds long. For example,
    /// Clips("ui sound", 6, 0.2f) gives "ui sound 1" through "ui sound 6".
    /// </summary>
    static AudioClip[] Clips(string name, int count, float length = 0.5f) =>
        Enumerable.Range(1, count).Select(i => new AudioClip(name + " " + i, length)).ToArray();

    static AudioSource Source(GameObject go, AudioClip clip = null)
    {
        var a = Add<AudioSource>(go);
        a.clip = clip;
        return a;
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>
    /// Each letter gets two materials of its own.
    /// </summary>
    static Material[] Materials() => new[] { new Material(), new Material() };

    static string[] Lines(string name, int count) => Enumerable.Range(1, count).Select(i => name + " " + i).ToArray();

    /// <summary>
    /// Eight colours from blue to red in steps of 1/7. Index 0 is blue, index 7 is red, and index 3
    /// is about (0.43, 0, 0.57). Each call builds a new array, so the car and the camera never
    /// share one.
    /// </summary>
    static Color[] LevelColors() => Enumerable.Range(0, 8).Select(i => Color.Lerp(Color.blue, Color.red, i / 7f)).ToArray();

    static GameObject SoundManager()
    {
        var go = Obj("SoundManager");
        Add<SoundManager>(go).sounds = Clips("ui sound", 6, 0.2f);
        // Three AudioSources without clips, all on the same object as the SoundManager.
        for (int i = 0; i < 3; i++) Source(go);
        return go;
    }

    /// <summary>
    /// A burst object holding an AudioSource with an explosion clip and a ParticleSystem. Callers
    /// keep only its transform.
    /// </summary>
    static ExplodeScript Explode(string name)
    {
        var go = Obj(name);
        var e = Add<ExplodeScript>(go);
        e.a = Source(go, new AudioClip("explosion", 1));
        e.p = Add<ParticleSystem>(go);
        return e;
    }

    static Transform[] Letters(Transform parent, float z)
    {
        // Letter i sits at x = (i − 3) × 1.5 + 0.5, which gives −4, −2.5, −1, 0.5, 2, 3.5 and 5
        // for the seven letters. All share y 0.5 and the given z.
        return Enumerable.Range(0, 7).Select(i =>
        {
            // No letter at x = 0: the scripts read x == 0 as "no letter picked".
            var go = Obj("Letter " + (i + 1), parent, (i - 3) * 1.5f + 0.5f, 0.5f, z);
            Add<MeshRenderer>(go).materials = Materials();
            return go.transform;
        }).ToArray();
    }

    // Scene 0: the display setup.
    static void Setup()
    {
        SoundManager();
        var canvas = Obj("Setup");
        var rm = Add<ResolutionManager>(canvas);
        rm.cg = Add<CanvasGroup>(canvas);
        rm.sr = Add<ScrollRect>(canvas);
        // The scroll content doubles as cards_panel, so the resolution cards and the scroll view
        // use the same RectTransform.
        rm.sr.content = (RectTransform)Obj("Resolutions", canvas.transform).transform;
        rm.cards_panel = rm.sr.content;
        // The card built here is placed at the root at x = −1000, outside the Setup canvas and the
        // card list, and becomes r_card.
        var card = Obj("Resolution card", null, -1000);
        Add<ResolutionCard>(card);
        Label("Resolution", card.transform, "");
        rm.r_card = (RectTransform)card.transform;
        var columns = Obj("Columns", canvas.transform);
        rm.h_sr = Add<ScrollRect>(columns);
        rm.h_sr.content = (RectTransform)Obj("Column strip", columns.transform).transform;
        string[] boxes = { "<color=cyan>1/3</color> resolution", "", "<color=cyan>3/3</color> continue" };
        rm.all_boxes = boxes.Select((b, i) => (RectTransform)Label("Column " + (i + 1), rm.h_sr.content, b).transform).ToArray();
        rm.fullscreen = rm.all_boxes[1].GetComponent<Text>();
    }

    // Scene 1: the splash with the logos and the first-start tips.
    static void Bridge()
    {
        var cam = Obj("Camera", tag: "MainCamera");
        var b = Add<BridgeScriptNew>(cam);
        b.c = Add<Camera>(cam);
        b.img = Add<Image>(Obj("Logo", cam.transform));
        // The logo starts clear and the tip starts with zero alpha, so a show command lists
        // neither until their colours change.
        b.img.color = Color.clear;
        b.txt = Label("Tip", cam.transform, "");
        b.txt.color = new Color(1, 1, 1, 0);
        b.fenvalia_logo = Sprite("logo 1");
        b.fenvalia_color = new Color(0.1f, 0.1f, 0.3f);
        b.jalrilia_logo = Sprite("logo 2");
        b.texts = Lines("tip", 3);
    }

    static void Title()
    {
        // SetupVolume goes on the SoundManager object itself.
        Add<SetupVolume>(SoundManager());
        var music = Obj("Music");
        Add<MusicVolume>(music).a = Source(music, new AudioClip("title music", 120));

        var cam = Obj("Title camera", null, 0, 1, -5, tag: "MainCamera");
        Add<Camera>(cam);
        var ts = Add<TitleScript>(cam);
        ts.a_music = music.GetComponent<AudioSource>();
        ts.a = Source(cam);
        var sparks = Obj("Sparks");
        ts.sparks = sparks;
        ts.a_sparks = Source(sparks, new AudioClip("sparks", 1));
        ts.p_sparks = Add<ParticleSystem>(sparks);
        ts.sounds = Clips("title sound", 5);
        // The title letters sit at the root at z = 10, the same depth as the title text.
        ts.letters = Letters(null, 10);
        ts.text = Add<TextMesh>(Obj("Title text", null, 0, 0, 10));
        ts.material = new Material();
        ts.gradient_material = new Material();

        var barriers = Obj("Title barriers");
        ts.barriers = barriers.transform;
        var st = Add<Simple_Towards>(barriers);
        st.t = barriers.transform;
        // Simple_Towards moves its own transform, and the two barriers sit 10 units to either
        // side, 2000 and 2500 units ahead.
        st.child = Obj("Barrier A", barriers.transform, -10, 0, 2000).transform;
        st.child_2 = Obj("Barrier B", barriers.transform, 10, 0, 2500).transform;
        st.ts = ts;

        var line = Obj("Title line");
        var mf = Add<MeshFilter>(line);
        // Eight vertices on the x axis, from −4 to 3, one unit apart.
        mf.mesh = new Mesh { vertices = Enumerable.Range(0, 8).Select(i => new Vector3(i - 4, 0, 0)).ToArray() };
        Add<TitleLine>(line).mf = mf;

        var canvas = Obj("Canvas");
        // The panels come before the menu: their Update runs first, so the Accept that opens the
        // options panel is not read again by it in the same frame.
        var options = Obj("Options panel", canvas.transform);
        // Alpha 0 hides the panel from a show command, because Program.Hidden skips everything
        // under a CanvasGroup whose alpha is 0.
        Add<CanvasGroup>(options).alpha = 0;
        Add<ControlScript>(options);
        var om = Add<OptionsManager>(options);
        // Each label is named after its own text, and each bar is named after its label plus "
        // bar". The same labels array serves as the UIGroupScript's buttons.
        om.labels = new[] { "global volume", "music volume", "display setup" }.Select(n => Label(n, options.transform, n)).ToArray();
        om.bars = om.labels.Select(l => Add<Image>(Obj(l.name + " bar", options.transform))).ToArray();
        foreach (var bar in om.bars) bar.sprite = Sprite("bar");
        Add<UIGroupScript>(options).buttons = om.labels;

        var controls = Obj("Controls panel", canvas.transform);
        Add<CanvasGroup>(controls).alpha = 0;
        Add<ControlScript>(controls);
        Label("Controls", controls.transform, "controls 1 / controls 2 / controls 3");
        // The top menu starts inactive, so a click command cannot find its buttons until something
        // activates it. TitleScript gets it as top_menu.
        var top = Obj("Top menu", canvas.transform, active: false);
        var menu = Add<UIManagerTitle>(top);
        ts.top_menu = top;
        menu.buttons = new[] { "options", "controls", "quit" }.Select(n => Label(n + " button", top.transform, n)).ToArray();
        // The title camera serves as this menu's crashed_cam.
        menu.crashed_cam = cam;
        menu.options = options;
        menu.controls = controls;
        menu.track_card = Label("Track card", canvas.transform, "title music");
        menu.track_card_t = (RectTransform)menu.track_card.transform;
        // The track bar Image sits on the same object as the track card Text.
        menu.track_bar = Add<Image>(menu.track_card.gameObject);

        // Set here because the options panel is built before the top menu exists.
        om.top_menu = top.transform;
    }

    // The level scene: the car, the barriers, the enemy, the timer, and the crash screen.
    static void Level()
    {
        SoundManager();
        // Only the analytics GameObject is kept, and it is later handed to the timer.
        var analytics = Add<Unity_Analytics>(Obj("Analytics")).gameObject;
        var steam = Add<SteamScript>(Obj("Steam"));
        // The FPS label is created at the root, outside any canvas.
        Add<FPS>(Obj("FPS")).text = Label("FPS text", null, "");

        var player = Obj("Player");
        var car = Add<CarScript>(player);
        Add<ParticleSystem>(player);
        car.tr = player.transform;
        car.mr = Add<MeshRenderer>(player);
        car.a = Source(player, new AudioClip("crash", 1));
        car.colors = LevelColors();
        car.p_01 = Add<ParticleSystem>(Obj("Exhaust 1", player.transform));
        car.p_02 = Add<ParticleSystem>(Obj("Exhaust 2", player.transform));
        // The road lines follow the player, one unit below it.
        Add<Scroll>(Obj("Road lines", player.transform, 0, -1, 0));
        var motorGo = Obj("Motor", player.transform);
        var motor = Add<MotorScript>(motorGo);
        motor.tr = motorGo.transform;
        motor.a = Source(motorGo);
        motor.sSounds = Clips("blocked sound", 2);
        car.motor = motorGo.transform;
        Obj("Ground", null, 0, -1, 0);
        car.dust = Obj("Dust", active: false);
        car.borders = Obj("Borders", active: false);
        car.explode = Explode("Explosion").transform;
        car.car_pieces = Explode("Car pieces").transform;

        // The camera sits at the rig's origin, so the rig's offset of (0, 1.5, −2.5) from the
        // scene origin places it. The motor receives both the camera and the rig.
        var rig = Obj("Camera rig", null, 0, 1.5f, -2.5f);
        var camGo = Obj("Main Camera", rig.transform, tag: "MainCamera");
        var cam = Add<Camera>(camGo);
        var cs = Add<CameraScript>(camGo);
        cs.cam = cam;
        cs.topColors = LevelColors();
        cs.centerColors = LevelColors();
        cs.material = new Material();
        cs.gradient_material = new Material();
        motor.cam = cam;
        motor.cam_box = rig.transform;

        // The enemy craft, its guide point 20 units ahead and its rockets.
        var guide = Obj("Enemy motor");
        Add<MotorEnemy>(guide).motorY = 1;
        // The enemy starts inactive at (0, 1, −5), tagged "Enemy", with a collider of radius 3.
        var enemyGo = Obj("Enemy", null, 0, 1, -5, false, "Enemy");
        var enemy = Add<Enemy>(enemyGo);
        Add<ParticleSystem>(enemyGo);
        Add<SphereCollider>(enemyGo).radius = 3;
        enemy.t = enemyGo.transform;
        enemy.rb = Add<Rigidbody>(enemyGo);
        enemy.a = Source(enemyGo, new AudioClip("enemy", 1));
        enemy.motor = guide.transform;
        enemy.target = player.transform;
        enemy.enemySounds = Clips("enemy sound", 2);
        // One explosion object is shared by all three enemy rockets.
        var enemyExplode = Explode("Enemy rocket explosion").transform;
        enemy.rockets = Enumerable.Range(1, 3).Select(i =>
        {
            // The enemy rockets start inactive at the root. Each rocket's mark is deactivated only
            // after its Animation has been added.
            var go = Obj("Enemy rocket " + i, active: false);
            var r = Add<EnemyRocket>(go);
            r.t = go.transform;
            r.rb = Add<Rigidbody>(go);
            r.tr = Add<TrailRenderer>(go);
            r.a = Source(go);
            r.rocketSounds = Clips("enemy rocket sound", 2);
            r.target = player.transform;
            r.explode = enemyExplode;
            Add<ParticleSystem>(go);
            r.mark = Obj("Rocket mark " + i, go.transform).transform;
            Add<Animation>(r.mark.gameObject);
            r.mark.gameObject.SetActive(false);
            return go.transform;
        }).ToArray();
        // The car aims at the enemy's GameObject, while the player's rockets aim at its transform.
        car.target = enemyGo;

        var rocketExplode = Explode("Rocket explosion").transform;
        car.rockets = Enumerable.Range(1, 3).Select(i =>
        {
            // Unlike the enemy's rockets, the player's rockets are active children of the player,
            // tagged "Rocket", with gravity off and a collider of radius 1. All three share one
            // explosion.
            var go = Obj("Rocket " + i, player.transform, tag: "Rocket");
            var r = Add<RocketScript>(go);
            r.t = go.transform;
            r.rb = Add<Rigidbody>(go);
            r.rb.useGravity = false;
            Add<SphereCollider>(go).radius = 1;
            r.tr = Add<TrailRenderer>(go);
            r.a = Source(go);
            r.rocketSounds = Clips("rocket sound", 2);
            r.explode = rocketExplode;
            r.target = enemyGo.transform;
            Add<ParticleSystem>(go);
            return go.transform;
        }).ToArray();

        // Six barrier slots: 0 to 3 plain, 4 the side barrier, 5 the trap, each of those two with its mark.
        var spawner = Obj("Barriers", null, 0, 0, 600);
        var bs = Add<BarrierScript>(spawner);
        bs.motor = motorGo.transform;
        bs.enemy = enemyGo.transform;
        bs.a = Source(spawner);
        car.bs = bs;
        var trapBroke = Explode("Trap burst").transform;
        bs.barriers = Enumerable.Range(0, 6).Select(i =>
        {
            // Indexes 0 to 3 are named Barrier 1 to Barrier 4, while indexes 4 and 5 are the side
            // barrier and the trap. All six start inactive.
            var go = Obj(i == 4 ? "Side barrier" : i == 5 ? "Trap" : "Barrier " + (i + 1), active: false);
            var tw = Add<Towards>(go);
            tw.t = go.transform;
            tw.player = player.transform;
            tw.player_script = car;
            tw.motor_script = motor;
            tw.motor = motorGo;
            tw.sideBarrier = i == 4;
            tw.trap = i == 5;
            tw.trapBroke = trapBroke;
            // Only the side barrier and the trap get a child named "Choice" that carries an
            // AudioSource and an AudioScript.
            if (i >= 4)
            {
                var mark = Obj("Choice", go.transform);
                Source(mark, new AudioClip("mark", 1));
                Add<AudioScript>(mark);
                tw.mark = mark.transform;
            }
            return go.transform;
        }).ToArray();

        // The horizon sits 500 units ahead. Its mesh has eight vertices from x = −40 to 30, ten
        // units apart, at z = 100.
        Add<Horz>(Obj("Horizon", null, 0, 0, 500)).gameObject.AddComponent<MeshFilter>().mesh =
            new Mesh { vertices = Enumerable.Range(0, 8).Select(i => new Vector3(i * 10 - 40, 0, 100)).ToArray() };

        var timerGo = Obj("Timer");
        var timer = Add<TimerScript>(timerGo);
        timer.UnityAnalytics_obj = analytics;
        timer.track_name = Lines("track", 3);
        // Each clip is given the name of its track, so sounds[i] matches track_name[i].
        timer.sounds = timer.track_name.Select(n => new AudioClip(n, 120)).ToArray();
        timer.motor = motorGo.transform;
        timer.line = Add<LineRenderer>(Obj("Scanner line"));
        timer.tMesh = Add<TextMesh>(Obj("Timer text", timerGo.transform));
        timer.info_tm = Add<TextMesh>(Obj("Info text", timerGo.transform));
        timer.info_t = timer.info_tm.transform;
        var lens = Obj("Lens", null, 0, 5, 1000);
        timer.lens = Add<LensFlare>(lens);
        timer.lens_t = lens.transform;
        // Three sources share the timer's object. Only the first has no clip, and the crash screen
        // later gets that same source as its music.
        timer.a = Source(timerGo);
        timer.a_tut = Source(timerGo, new AudioClip("tutorial", 1));
        timer.a_15 = Source(timerGo, new AudioClip("stage", 1));
        timer.barrier_Script = bs;
        timer.cam = cam;
        timer.cam_box = rig.transform;
        timer.dust = car.dust;
        timer.borders = car.borders;
        timer.enemy = enemyGo;
        timer.player = player;
        timer.explode = Explode("Stage explosion").transform;
        // Each tutorial stage gets two placeholder lines, and the credits get ten.
        timer.one = Lines("tutorial one", 2);
        timer.two = Lines("tutorial two", 2);
        timer.three = Lines("tutorial three", 2);
        timer.four = Lines("tutorial four", 2);
        timer.creText = Lines("credits", 10);
        // The motor, the car and the barrier spawner all point at this one TimerScript.
        motor.ts = timer;
        car.ts = timer;
        bs.ts = timer;

        var hud = Obj("HUD");
        timer.tut = Label("Tutorial", hud.transform, "");
        // The tutorial text starts inactive.
        timer.tut.gameObject.SetActive(false);
        timer.fire_button = Add<Image>(Obj("Fire button", hud.transform));

        // The crash screen: its camera rig with the letters, and its canvas with the menu.
        var crashRig = Obj("Crash rig", null, 0, 0, -40);
        // The crash camera starts inactive under a rig 40 units behind the origin. The car holds
        // it as crash_cam.
        var crashGo = Obj("Crash camera", crashRig.transform, active: false);
        car.crash_cam = crashGo;
        Add<Camera>(crashGo);
        var crashed = Add<Crashed>(crashGo);
        crashed.t = crashRig.transform;
        crashed.my_t = crashGo.transform;
        // Both of Crashed's timer fields refer to the same TimerScript.
        crashed.timer_script = timer;
        crashed.ts = timer;
        crashed.cam_script = cs;
        crashed.player_script = car;
        crashed.letters = Letters(crashGo.transform, 0);
        // One renderer per letter, in the same order as the letters array. Each is the
        // MeshRenderer that Letters added.
        crashed.rend = crashed.letters.Select(l => l.GetComponent<Renderer>()).ToArray();
        crashed.textMesh = Add<TextMesh>(Obj("Crash text", crashGo.transform, 0, -1, 0));
        crashed.textMesh_t = crashed.textMesh.transform;
        crashed.a = Source(crashGo);
        var crashSparks = Obj("Crash sparks", crashGo.transform);
        crashed.a_sparks = Source(crashSparks, new AudioClip("sparks", 1));
        crashed.sparks = crashSparks.transform;
        Add<ParticleSystem>(crashSparks);
        crashed.music = timer.a;
        crashed.sounds = Clips("crash sound", 4);
        // Crashed and UIManager get the Steam GameObject, while the achievements take the
        // SteamScript component itself.
        crashed.steam = steam.gameObject;
        crashed.ps = Add<ParticleSystem>(Obj("Restart particles", crashGo.transform));
        crashed.nr_ps = Add<ParticleSystem>(Obj("Record particles", crashGo.transform));

        // The crash canvas starts inactive, and both Crashed and the timer hold it.
        var canvas = Obj("Crash canvas", active: false);
        crashed.new_canvas = canvas;
        timer.new_canvas = canvas;
        var ui = Add<UIManager>(canvas);
        ui.buttons = new[] { "restart", "music", "leaderboard", "menu" }.Select(n => Label(n + " button", canvas.transform, n)).ToArray();
        // UIManager gets the timer's GameObject rather than its TimerScript.
        ui.timer_script = timerGo;
        ui.steamScript = steam.gameObject;
        ui.crashed_cam = crashGo;
        ui.track_card = Label("Track card", canvas.transform, "");
        ui.track_card_t = (RectTransform)ui.track_card.transform;
        ui.track_bar = Add<Image>(ui.track_card.gameObject);
        // The timer writes the track name into the same Text that UIManager uses as its track
        // card.
        timer.track_text = ui.track_card;
        // Placed under the crash canvas, whose UIManager triggers the checks each time the menu
        // opens.
        Add<AchievementsManager>(Obj("Achievements", canvas.transform)).steam = steam;

        var board = Obj("Leaderboard", canvas.transform);
        var lm = Add<LeaderboardManager>(board);
        lm.cg = Add<CanvasGroup>(board);
        // The board is its own content root, holding a header followed by ten score cards that all
        // start as "--".
        lm.content = board.transform;
        var header = Obj("Leaderboard header", board.transform);
        Add<LeaderboardHeader>(header);
        Label("Header", header.transform, "--");
        for (int i = 1; i <= 10; i++)
        {
            var card = Obj("Score card " + i, board.transform);
            var sc = Add<ScoreCard>(card);
            sc.rank = Label("Rank " + i, card.transform, "--");
            sc.name = Label("Name " + i, card.transform, "--");
            sc.record = Label("Record " + i, card.transform, "--");
        }
        // Transform.Find matches only direct children by name, so renaming the first card makes
        // this lookup return null and .gameObject throw.
        lm.score_card = board.transform.Find("Score card 1").gameObject;
        ui.leaderboard = board;
        // Leaderboard results that reach the SteamScript are passed to this manager.
        steam.manager = lm;
    }
}
