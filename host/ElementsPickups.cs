using UnityEngine;

/// <summary>
/// Set 1 levels 12-15: fire and ice bombs, power-ups and their holder, asteroids and minerals, and the warp portal,
/// built with the objects, tags, layers, children and Inspector values their scripts look up; and the rating
/// prompt (RateMe) that the title menu holds. The ball starts at (0, -12) and a straight swipe runs up x = 0.
/// </summary>
public static partial class Elements
{
    static partial void AddPickups()
    {
        // a fire bomb and an ice bomb on the ball's way: each breaks the bricks close by, ignites or freezes
        // those within 24 and pushes every brick in range (only a loose one, not the kinematic brick, moves)
        Add(1, 12, level =>
        {
            Transform t = level.transform;
            GameObject sprites = Make.Prefab(() =>
            {
                GameObject go = Make.Sprite("BombExplosion");
                Make.Sprite("ExplosionGlow", go.transform);
                go.AddComponent<ExplosionParticles>().timeBeforeDeath = 1f;
                return go;
            });
            GameObject particles = Make.Prefab(() => Particles("BombParticles", 1f));
            GameObject ring = Make.Prefab(() =>
            {
                FireRing fireRing = Make.Visual("FireRing").AddComponent<FireRing>();
                fireRing.timeBeforeDeath = 0.5f;
                fireRing.rotationSpeed = 200f;
                fireRing.fireExplosion = particles;
                return fireRing.gameObject;
            });
            foreach (Bomb.explosionType type in new[] { Bomb.explosionType.fire, Bomb.explosionType.ice })
            {
                Bomb bomb = Make.Visual(type == Bomb.explosionType.fire ? "FireBomb" : "IceBomb", t, 0, 0, type == Bomb.explosionType.fire ? -5 : 8).AddComponent<Bomb>();
                bomb.gameObject.AddComponent<SphereCollider>().isTrigger = true;
                bomb.type = type;
                bomb.fireBombMat = new Material { name = "FireBomb" };
                bomb.iceBombMat = new Material { name = "IceBomb" };
                bomb.explosionSprites = sprites;
                bomb.fireExplosion = ring;
                bomb.iceExplosion = particles;
            }
            Bricks.Brick(t, "Brick1", -4, -3);   // 4.5 from the fire bomb: broken
            Bricks.Brick(t, "Brick2", -14, -14); // 16.6 from the fire bomb: set alight
            Bricks.Brick(t, "Brick3", 4, 10);    // 4.5 from the ice bomb: broken
            Bricks.Brick(t, "Brick4", 16, 16);   // 18 from the ice bomb: frozen
        });

        // a fire power-up on the ball's way (it drifts right once play starts), an ice one and an "all" one
        // (fire) aside; the holder bottom right; two bricks either side of the ball's way, for a burning ball
        Add(1, 13, level =>
        {
            Transform t = level.transform;
            GameObject holder = Make.Sprite("PowerupHolder", t, 24, 0, -18);
            holder.tag = "PowerupHolder";
            holder.layer = Make.PlayLayer;
            Make.Box(holder, 4, 1, 4, true);
            holder.AddComponent<PowerupHolder>().sprite = holder.GetComponent<tk2dSprite>();

            Powerup(t, "PowerupFire", -5, -4, "powerup_fire_mesh").AddComponent<Powerup_fire>();
            Powerup(t, "PowerupIce", 20, 4, "powerup_ice_mesh").AddComponent<Powerup_ice>();
            GameObject all = Powerup(t, "PowerupAll", -20, 10, "powerup_mesh");
            Make.Sprite("powerup_light", all.transform, 0, -0.2f, 0);
            Powerup_all script = all.AddComponent<Powerup_all>();
            script.meshFire = new Mesh { name = "PowerupFireMesh" };
            script.meshIce = new Mesh { name = "PowerupIceMesh" };

            // 0.8 apart from the ball's way: a straight swipe passes between them, a burning one sets them alight
            Bricks.Brick(t, "Brick1", -2.4f, 14);
            Bricks.Brick(t, "Brick2", 2.4f, 14);
        });

        // rocks and a gold mineral: the ball breaks them for points (gold 1000), with debris
        Add(1, 14, level =>
        {
            Transform t = level.transform;
            GameObject points = Make.Prefab(() =>
            {
                tk2dTextMesh text = Make.Text("AsteroidPoints");
                text.gameObject.AddComponent<PointsPopUp>();
                return text.gameObject;
            });
            GameObject debris = Make.Prefab(() => Debris("AsteroidDebris").AddComponent<audio_asteroidDebris>().gameObject);

            asteroid_minerals gold = Rock(t, "AsteroidGold", 0, -2, 1f).AddComponent<asteroid_minerals>();
            gold.asteroidMesh = gold.transform.FindChild("AsteroidMesh");
            Make.Sprite("glow", gold.transform);
            gold.greyBacking = Make.Visual("GreyBacking", gold.transform, 0, -0.5f, 0);
            gold.manualShadowCaster = true;
            gold.gold = new Material { name = "Gold" };
            gold.silver = new Material { name = "Silver" };
            gold.pointsText = points;
            gold.asteroidDebris = debris;

            float[] rocks = { -12, 6, 1.5f, 12, 8, 1f, -20, 16, 1.2f };
            for (int i = 0; i < rocks.Length; i += 3)
            {
                asteroid rock = Rock(t, "Asteroid" + (i / 3 + 1), rocks[i], rocks[i + 1], rocks[i + 2]).AddComponent<asteroid>();
                rock.asteroidMesh = rock.transform.FindChild("AsteroidMesh");
                Make.Visual("GreyBacking", rock.transform, 0, -0.5f, 0);
                rock.manualShadowCaster = rock.manualReflectionIndicator = true;
                rock.pointsText = points;
                rock.asteroidDebris = debris;
            }
            Bricks.Brick(t, "Brick1", 10, 16);
        });

        // a warp portal straight up from the ball (entering it opens the hidden set 101); the brick up left
        Add(1, 15, level =>
        {
            Transform t = level.transform;
            WarpZonePortal portal = Make.Obj("WarpZonePortal", t, 0, 0, 2).AddComponent<WarpZonePortal>();
            Make.With(portal.gameObject.AddComponent<SphereCollider>(), c => { c.isTrigger = true; c.radius = 1.5f; });
            portal.portalBottom = Make.Visual("WarpPortalBottom", portal.transform);
            portal.portalTop = Make.Visual("WarpPortalTop", portal.transform, 0, 0.1f, 0);
            portal.UnlocksDarkWorld = 1;
            portal.gameObject.AddComponent<WarpZoneIndicator>().setIndicator = 101;
            portal.darkWorldScreen = Make.Prefab(WarpZoneScreenPrefab);
            Bricks.Brick(t, "Brick1", -10, 10);
        });
    }

    static GameObject WarpZoneScreenPrefab()
    {
        WarpZoneScreen screen = Make.Obj("WarpZoneScreen").AddComponent<WarpZoneScreen>();
        Transform s = screen.transform;
        screen.gameObject.AddComponent<AudioSource>();
        screen.unlockedText1 = Make.Text("WarpText1", s, 0, 12, 8).gameObject;
        screen.unlockedText2 = Make.Text("WarpText2", s, 0.1f, 11.9f, 7.9f).gameObject;
        screen.warpZonePortal = Make.Visual("WarpScreenPortal", s, 0, 5, 0);
        screen.sunSprite = Make.Sprite("WarpSun", s, 0, 8, 0);
        screen.sunSprite.AddComponent<AudioSource>().clip = Make.Clip("warpSun");
        screen.twinkle = Make.Prefab(() => Particles("WarpTwinkle", 1f));
        screen.portalExplosion = Make.Prefab(() => Particles("PortalExplosion", 1f));
        screen.portalImplosion = Make.Prefab(() => Particles("PortalImplosion", 1f));
        return screen.gameObject;
    }

    /// <summary>A pickup: a trigger that the ball touches, with a kinematic body so it meets the holder's trigger.</summary>
    static GameObject Powerup(Transform parent, string name, float x, float z, string mesh)
    {
        GameObject go = Make.Obj(name, parent, x, 0, z);
        Make.With(go.AddComponent<SphereCollider>(), c => { c.isTrigger = true; c.radius = 1.5f; });
        Make.With(go.AddComponent<Rigidbody>(), b => { b.isKinematic = true; b.useGravity = false; });
        Make.Visual(mesh, go.transform);
        return go;
    }

    /// <summary>A rock: a solid box the ball bounces off, its mesh a spinning body of its own.</summary>
    static GameObject Rock(Transform parent, string name, float x, float z, float scale)
    {
        GameObject go = Make.Obj(name, parent, x, 0, z);
        go.transform.localScale = Vector3.one * scale;
        Make.Box(go, 2, 2, 2);
        Make.With(Make.Visual("AsteroidMesh", go.transform).AddComponent<Rigidbody>(), b => b.useGravity = false);
        Make.Visual("Shadow", go.transform, 0, -0.9f, 0);
        return go;
    }

    /// <summary>Flying bits that sound once and are gone after two seconds.</summary>
    public static GameObject Debris(string name)
    {
        GameObject go = Particles(name, 2f);
        go.AddComponent<AudioSource>();
        return go;
    }

    /// <summary>The gold debris a broken mineral adds (the main scene's BreakoutGame.asteroidDebrisGold).</summary>
    public static GameObject AsteroidDebrisGold()
    {
        return Debris("AsteroidDebrisGold").AddComponent<audio_asteroidTreasure>().gameObject;
    }

    static GameObject Particles(string name, float life)
    {
        GameObject go = Make.Visual(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ExplosionParticles>().timeBeforeDeath = life;
        return go;
    }

    /// <summary>
    /// The rating prompt as the title menu holds it: a sun that slides in bottom left, a speech bubble with the
    /// question and three buttons (their "Rate Button" colliders on the GUI layer, on after the bubble is in),
    /// and the prompt's own collider over the bubble, so a tap on it goes nowhere else. Asked on its Start.
    /// </summary>
    public static RateMe RatePrompt(Transform parent)
    {
        RateMe rate = Make.Obj("RateMe", parent, 0, 3, 0, null, Make.GuiLayer).AddComponent<RateMe>();
        Transform r = rate.transform;
        Make.With(Make.Box(rate.gameObject, 18, 0.1f, 12), b => b.center = new Vector3(-12, 0, 8));
        rate.hoursBeforeAskAgain = 24;
        rate.sunFace = Make.Sprite("RateSunFace", r).transform;
        rate.sunFace.gameObject.SetActive(false);
        rate.bigSpeechBubble = Make.Sprite("RateSpeechBubble", r, -12, 0.2f, 8).transform;
        rate.littleSpeechBubble = Make.Sprite("RateSpeechBubbleSmall", rate.bigSpeechBubble, 2, 0, -6).transform;
        rate.rateText = Make.Text("RateText", rate.bigSpeechBubble, 0, 0.2f, 3, "ENJOYING THE SUN? PLEASE RATE THE GAME!").gameObject;
        rate.bigSpeechBubble.gameObject.SetActive(false);
        string[] labels = { "YES", "NO", "LATER" };
        for (int i = 0; i < 3; i++)
        {
            Transform button = Make.Sprite("Rate" + labels[i], r, -17 + 5 * i, 0.4f, 5).transform;
            Make.Text("Rate" + labels[i] + "Text", button, 0, 0.1f, 0, labels[i]);
            button.gameObject.SetActive(false);
            GameObject hit = Make.Obj("ButtonRate" + labels[i], r, -17 + 5 * i, 0.5f, 5, "Rate Button", Make.GuiLayer);
            Make.Box(hit, 4, 1, 2);
            RateButton script = hit.AddComponent<RateButton>();
            script.rateMe = rate;
            script.buttonSprite = button;
            script.buttonType = (RateButton.buttonTypeEnum)i;
            hit.SetActive(false);
            if (i == 0) { rate.yesButton = button; rate.yesButtonCollider = hit; }
            if (i == 1) { rate.noButton = button; rate.noButtonCollider = hit; }
            if (i == 2) { rate.laterButton = button; rate.laterButtonCollider = hit; }
        }
        return rate;
    }
}
